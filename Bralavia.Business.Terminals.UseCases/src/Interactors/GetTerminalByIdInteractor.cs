/*
 * Handles a get-terminal-by-id request: the criteria filter is cast to a TerminalByIdFilter and
 * run through the injected rules, and the repository is queried only when no rule fails. A found
 * terminal is mapped to the output DTO and added with a success message. A null result gives
 * NoContent, rule failures give BadRequest and any exception gives InternalServerError. Every path
 * reports through the one builder created in the constructor and ends in its Create call.
 */
using AutoMapper;
using System;
using System.Linq;
using System.Net;
using Bralavia.Business.Common.UseCases.Mappers;
using Bralavia.Business.Terminal.Filters.Filters;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Business.Terminals.UseCases.Interfaces;
using Bralavia.Business.Terminals.UseCases.Mappers;
using Bralavia.Core.ExtensionMethods;
using Bralavia.Core.Interfaces.Filters;
using Bralavia.Core.UseCases.Builders;
using Bralavia.Core.UseCases.Interfaces;

namespace Bralavia.Business.Terminals.UseCases.Interactors
{
    public class GetTerminalByIdInteractor : IInteractorRequestHandler<ICriteria<IFilter, IOption>,
        GetTerminalOutDto>
    {
        private readonly ITerminalRepository _terminalRepository;
        private readonly IRules<TerminalByIdFilter> _getTerminalRules;
        private readonly IRequestResultBuilder<GetTerminalOutDto> _builder;
        private readonly Mapper<TerminalRepositoryDto, GetTerminalOutDto>
            _domainToOutDtoMapper;

        public GetTerminalByIdInteractor(ITerminalRepository terminalRepository,
            IRules<TerminalByIdFilter> getTerminalRules)
        {
            _builder = new RequestResultBuilder<GetTerminalOutDto>();
            _terminalRepository = terminalRepository ?? throw new ArgumentNullException(nameof(terminalRepository));
            _getTerminalRules = getTerminalRules ?? throw new ArgumentNullException(nameof(getTerminalRules));

            _domainToOutDtoMapper = new Mapper<TerminalRepositoryDto, GetTerminalOutDto>(
                new TerminalOutDtoProfile()
            );
        }

        public IRequestResult<GetTerminalOutDto> Handle(ICriteria<IFilter, IOption> criteria)
        {
            try
            {
                // An explicit cast, so a filter of any other type throws InvalidCastException,
                // which the catch below turns into a 500 rather than a validation error.
                var validationResult = _getTerminalRules.Validate((TerminalByIdFilter)criteria.Filter);
                // An empty rule result means the filter passed. The repository then receives the
                // whole criteria, not just the filter.
                if (!validationResult.Any())
                {
                    TerminalRepositoryDto terminal = _terminalRepository.GetTerminalById(criteria);
                    if (terminal != null)
                    {
                        GetTerminalOutDto queryResult = _domainToOutDtoMapper.Map(terminal);
                        _builder.AddValue(queryResult);
                        _builder.AddMessage("data was retrieved sucessfully");
                    }
                    else
                    {
                        _builder.AddHttpStatusCode(HttpStatusCode.NoContent);
                        // The error code is the numeric status as text, here "204"; the same
                        // pattern yields "400" and "500" below.
                        _builder.AddMessageError(((int)HttpStatusCode.NoContent).ToString(),"data was not retrieved");
                    }
                }
                else
                {
                    // Each failing rule adds its own error, so two failed rules give two "400"
                    // entries under one BadRequest status.
                    validationResult.ForEach(error =>
                    {
                        _builder.AddMessageError(((int)HttpStatusCode.BadRequest).ToString(), error.Message);
                    });
                    _builder.AddHttpStatusCode(HttpStatusCode.BadRequest);
                }
            }
            catch (Exception)
            {
                // Exceptions from the cast, rules, repository or mapper all end here; the
                // exception detail is dropped and only a generic message is returned.
                _builder.AddHttpStatusCode(HttpStatusCode.InternalServerError);
                _builder.AddMessageError(((int)HttpStatusCode.InternalServerError).ToString(), "Unexpected error");
            }
            return _builder.Create();
        }
    }

}
