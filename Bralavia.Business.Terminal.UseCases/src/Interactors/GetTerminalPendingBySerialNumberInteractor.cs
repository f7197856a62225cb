/*
 * Looks up one pending terminal by serial number and wraps the outcome in a request result. The
 * injected string rules run first, and the repository is queried only if they return no messages.
 * A found record is mapped to the output DTO through the pending-terminal profile. Every branch,
 * including any exception, records a status or message on the builder and then ends in Create.
 */
using System;
using System.Linq;
using System.Net;
using Bralavia.Business.Common.UseCases.Mappers;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Business.Terminal.UseCases.Interfaces;
using Bralavia.Business.Terminal.UseCases.Mappers;
using Bralavia.Core.ExtensionMethods;
using Bralavia.Core.UseCases.Builders;
using Bralavia.Core.UseCases.Interfaces;
using WELVOLIA.Common;

namespace Bralavia.Business.Terminal.UseCases.Interactors
{
    public class GetTerminalPendingBySerialNumberInteractor : IInteractorRequestHandler<string, GetTerminalPendingOutDto>
    {
        /// <summary>
        /// The constructor creates one builder, so every Handle call on the same instance writes
        /// into this builder, while the list interactor makes a new one per call.
        /// </summary>
        private readonly RequestResultBuilder<GetTerminalPendingOutDto> _builder;
        private readonly ITerminalPendingRepository _terminalPendingRepository;

        private readonly Mapper<TerminalPendingRepositoryDto, GetTerminalPendingOutDto> _domainToOutDtoMapper;

        private readonly IRules<string> _getPendingTerminalRules;

        public GetTerminalPendingBySerialNumberInteractor(ITerminalPendingRepository terminalPendingRepository, IRules<string> getPendingTerminalRules)
        {
            _builder = new RequestResultBuilder<GetTerminalPendingOutDto>();
            _terminalPendingRepository = terminalPendingRepository;
            // Only the rules are null-checked here; the repository is stored as given.
            _getPendingTerminalRules = getPendingTerminalRules ?? throw new ArgumentNullException(nameof(getPendingTerminalRules));

            _domainToOutDtoMapper = new Mapper<TerminalPendingRepositoryDto, GetTerminalPendingOutDto>(new TerminalPendingOutDtoProfile());
        }

        public IRequestResult<GetTerminalPendingOutDto> Handle(string data)
        {
            try
            {
                var validationResults = _getPendingTerminalRules.Validate(data);
                if (!validationResults.Any())
                {
                    var terminalPending = _terminalPendingRepository.GetTerminalPendingBySerialNumber(data);
                    if (terminalPending != null)
                    {
                        var outDto = _domainToOutDtoMapper.Map(terminalPending);
                        _builder.AddValue(outDto);
                        _builder.AddMessage(Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_DATA_RETRIEVED_OK"));
                    }
                    else
                    {
                        // A missing record is reported as status NoContent, with error code "204"
                        // taken from the enum's integer value.
                        _builder.AddHttpStatusCode(HttpStatusCode.NoContent);
                        _builder.AddMessageError(((int)HttpStatusCode.NoContent).ToString(), "data was not retrieved");
                    }
                }
                else
                {
                    // Each validation message is added under code "400" before the BadRequest
                    // status is set.
                    validationResults.ForEach(error => _builder.AddMessageError(((int)HttpStatusCode.BadRequest).ToString(), error.Message));
                    _builder.AddHttpStatusCode(HttpStatusCode.BadRequest);
                }
            }
            catch (Exception)
            {
                // Any exception from validation, lookup or mapping ends here as status 500 with a
                // localized message, and the exception itself is not kept.
                _builder.AddHttpStatusCode(HttpStatusCode.InternalServerError);
                _builder.AddMessageError(((int)HttpStatusCode.InternalServerError).ToString(), Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_UNEXPECTED_ERROR"));
            }

            return _builder.Create();
        }
    }
}
