/*
 * Returns the pending terminals that match a criteria object of filters and options. The criteria
 * go straight to the repository with no validation step. A non-empty list is mapped as a whole to
 * output DTOs, an empty one gives NoContent, and any exception gives status 500. A new builder is
 * made on each call, so results of separate calls never share messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Bralavia.Business.Common.UseCases.Mappers;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Business.Terminal.UseCases.Mappers;
using Bralavia.Core.Interfaces.Filters;
using Bralavia.Core.UseCases.Builders;
using Bralavia.Core.UseCases.Interfaces;
using WELVOLIA.Common;

namespace Bralavia.Business.Terminal.UseCases.Interactors
{
    public class GetTerminalPendingListInteractor : IInteractorRequestHandler<ICriteria<IFilter, IOption>, IEnumerable<GetTerminalPendingOutDto>>
    {
        private readonly ITerminalPendingRepository _terminalPendingRepository;
        /// <summary>
        /// This mapper works on whole sequences and uses the same TerminalPendingOutDtoProfile as
        /// the single-record lookup.
        /// </summary>
        private readonly Mapper<IEnumerable<TerminalPendingRepositoryDto>, IEnumerable<GetTerminalPendingOutDto>> _domainToOutDtoMapper;
        public GetTerminalPendingListInteractor(
            ITerminalPendingRepository terminalPendingRepository)
        {
            _terminalPendingRepository = terminalPendingRepository;
            _domainToOutDtoMapper = new Mapper<IEnumerable<TerminalPendingRepositoryDto>, IEnumerable<GetTerminalPendingOutDto>>(new TerminalPendingOutDtoProfile());
        }

        public IRequestResult<IEnumerable<GetTerminalPendingOutDto>> Handle(ICriteria<IFilter, IOption> data)
        {
            var builder = new RequestResultBuilder<IEnumerable<GetTerminalPendingOutDto>>();
            try
            { 
                var terminalPendingDomain = _terminalPendingRepository.GetTerminalPendingList(data);
                // Any() enumerates the repository result here and Map may enumerate it again; a
                // null result makes Any() throw, which lands in the catch below.
                if (terminalPendingDomain.Any())
                {
                    var outDto = _domainToOutDtoMapper.Map(terminalPendingDomain);
                    builder.AddValue(outDto);
                    builder.AddMessage(Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_DATA_RETRIEVED_OK"));
                }
                else
                {
                    // An empty list counts as status NoContent with error code "204", not as a
                    // failure status.
                    builder.AddHttpStatusCode(HttpStatusCode.NoContent);
                    builder.AddMessageError(((int)HttpStatusCode.NoContent).ToString(), "data was not retrieved");
                }
            }
            catch (Exception)
            {
                builder.AddHttpStatusCode(HttpStatusCode.InternalServerError);
                builder.AddMessageError(((int)HttpStatusCode.InternalServerError).ToString(), Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_UNEXPECTED_ERROR"));
            }
            return builder.Create();
        }
    }
}
