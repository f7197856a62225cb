using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Bralavia.Business.Common.UseCases.Mappers;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Business.Terminal.UseCases.Mappers;
using Bralavia.Core.Adapters.Interfaces;
using Bralavia.Core.UseCases.Builders;
using Bralavia.Core.UseCases.Interfaces;

namespace Bralavia.Business.Terminal.UseCases.Interactors
{
    /// <summary>
    /// The interactor for the feature PlaySession's CurrentPlaySession
    /// </summary>
    public class CurrentPlaySessionInteractor : IInteractorRequestHandler<CurrentPlaySessionInDto, CurrentPlaySessionOutDto>
    {
        private readonly IPlaySessionRepository _playSessionRepository;
        /// <summary>
        /// One builder per interactor instance, shared by every call to Handle.
        /// </summary>
        private readonly IRequestResultBuilder<CurrentPlaySessionOutDto> _builder;
        private readonly ILogger _logger;
        /// <summary>
        /// The mapper converts the whole sequence at once, using the name-matching
        /// CurrentPlaySessionOutDtoProfile.
        /// </summary>
        private readonly Mapper<IEnumerable<CurrentPlaySessionRepositoryDto>, IEnumerable<CurrentPlaySessionOutDto>> _domainToOutDtoMapper;

        public CurrentPlaySessionInteractor(ILogger logger, IPlaySessionRepository playSessionRepository)
        {
            _logger = logger;
            _playSessionRepository = playSessionRepository;
            _builder = new RequestResultBuilder<CurrentPlaySessionOutDto>();

            _domainToOutDtoMapper = new Mapper<IEnumerable<CurrentPlaySessionRepositoryDto>, IEnumerable<CurrentPlaySessionOutDto>>(new CurrentPlaySessionOutDtoProfile());
        }

        /// <summary>
        /// Handles the current play session request
        /// </summary>
        /// <param name="criteria">The CurrentPlaySessionInDto containing the terminal's mapping to match</param>
        /// <returns>The found RequestResult for the current play session</returns>
        public IRequestResult<CurrentPlaySessionOutDto> Handle(CurrentPlaySessionInDto criteria)
        {
            try
            {
                // An IdValue of "0" counts as missing, the same as null or empty, and so does an
                // IdType that is not in the lookup; each gives 400 before any repository call.
                if (string.IsNullOrEmpty(criteria.IdType) || string.IsNullOrEmpty(criteria.IdValue) || criteria.IdValue == "0" || GetDBField(criteria.IdType) == string.Empty)
                {
                    _builder.AddHttpStatusCode(HttpStatusCode.BadRequest);
                    _builder.AddMessageError(((int)TerminalActionResult.MISSING_MANDATORY_FIELDS).ToString(), "Missing mandatory fields");
                    return _builder.Create();
                }
                var field = GetDBField(criteria.IdType);

                var terminalExists = _playSessionRepository.GetTerminalExists(field, criteria.IdValue);

                // An unknown terminal and a terminal with no sessions both return 204, but with
                // different codes (66 and 77), so callers can tell them apart.
                if (!terminalExists)
                {
                    _builder.AddHttpStatusCode(HttpStatusCode.NoContent);
                    _builder.AddMessageError(((int)TerminalActionResult.TERMINAL_DONT_EXIST).ToString(), "The terminal doesn't exist");
                    return _builder.Create();
                }

                var output = _playSessionRepository.GetCurrentPlaySessions(field, criteria.IdValue);

                if (!output.Any())
                {
                    _builder.AddHttpStatusCode(HttpStatusCode.NoContent);
                    _builder.AddMessageError(((int)TerminalActionResult.ACTIVITY_DONT_EXIST).ToString(), "The terminal doesn’t have activity");
                    return _builder.Create();
                }

                var dtoOut = _domainToOutDtoMapper.Map(output);
                // Each mapped session is added as a separate value on the result.
                dtoOut.ToList().ForEach(c => _builder.AddValue(c));

            }
            catch (Exception e)
            {
                // Any failure, including a null criteria, is logged and gives 500 with code 99.
                _logger.Exception(e);
                _builder.AddHttpStatusCode(HttpStatusCode.InternalServerError);
                _builder.AddMessageError(((int)TerminalActionResult.TERMINAL_EXECUTION_EXCEPTION).ToString(), "There was an error getting the information");
            }
            return _builder.Create();
        }

        /// <summary>
        /// Gets the database field from the given idType
        /// </summary>
        /// <param name="idType">The idType value to match against</param>
        /// <returns>Returns the matching database field for the given idType</returns>
        private string GetDBField(string idType)
        {
            // Keys are matched ignoring case, so "TerminalId" and "TERMINALID" both resolve to
            // te_terminal_id.
            var idTypesDictionary = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                {"terminalid", "te_terminal_id" },
                {"externalid", "te_external_id" },
                {"floorid", "te_floor_id" },
            };

            if (!idTypesDictionary.TryGetValue(idType, out var value))
            {
                // Callers get an empty string rather than an exception for an unsupported IdType.
                return string.Empty;
            }

            return value;
        }
    }
}
