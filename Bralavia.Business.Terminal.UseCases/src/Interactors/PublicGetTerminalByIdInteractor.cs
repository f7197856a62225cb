/*
 * Fetches one terminal by numeric id for the public API and logs any error result. The input DTO
 * goes through the injected rules, and only with no messages is the repository asked for that id.
 * A found record is mapped through the by-id profile. A missing terminal gives status 500 with the
 * TerminalNotFound code, and validation messages carry the WrongTerminalIdRequest code instead of
 * an HTTP code. LogErrorAndCreate builds the result, so error messages also reach the logger.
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
using Bralavia.Business.Terminal.UseCases.Validators;
using Bralavia.Core.Adapters.Interfaces;
using Bralavia.Core.ExtensionMethods;
using Bralavia.Core.UseCases.Interfaces;
using WELVOLIA.Common;

namespace Bralavia.Business.Terminal.UseCases.Interactors
{
    public class PublicGetTerminalByIdInteractor : IInteractorRequestHandler<GetTerminalByIdInDto, GetTerminalByIdOutDto>
    {
        private readonly ITerminalRepository _terminalRepository;
        /// <summary>
        /// This builder also writes its messages to the logger when errors exist, and one instance
        /// serves every Handle call.
        /// </summary>
        private readonly RequestResultLoggerBuilder<GetTerminalByIdOutDto> _builder;
        private readonly IRules<GetTerminalByIdInDto> _getTerminalByIdRules;
        private readonly ILogger _logger;
        private readonly Mapper<GetTerminalByIdResultDto, GetTerminalByIdOutDto> _domainToOutDtoMapper;

        public PublicGetTerminalByIdInteractor(ITerminalRepository terminalRepository,
            IRules<GetTerminalByIdInDto> getTerminalByIdRules,
            ILogger logger
            )
        {
            // The logger is stored without a null check, unlike the repository and the rules.
            _logger = logger;
            _terminalRepository = terminalRepository ??
                                throw new ArgumentNullException(nameof(terminalRepository));
            _builder = new RequestResultLoggerBuilder<GetTerminalByIdOutDto>(_logger);
            _domainToOutDtoMapper = new Mapper<GetTerminalByIdResultDto, GetTerminalByIdOutDto>(new GetTerminalByIdDtoProfile());
            _getTerminalByIdRules = getTerminalByIdRules ??
                                    throw new ArgumentNullException(nameof(getTerminalByIdRules));
        }

        public IRequestResult<GetTerminalByIdOutDto> Handle(GetTerminalByIdInDto getTerminalByIdInDto)
        {
            try
            {
                var validationResults = _getTerminalByIdRules.Validate(getTerminalByIdInDto);
                if (!validationResults.Any())
                {
                    // Only the Id of the input DTO is passed to the repository.
                    GetTerminalByIdResultDto terminaldomain = _terminalRepository.GetTerminalById(getTerminalByIdInDto.Id);
                    if (terminaldomain != null)
                    {
                        var outDto = _domainToOutDtoMapper.Map(terminaldomain);
                        _builder.AddValue(outDto);
                        _builder.AddMessage(Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_DATA_RETRIEVED_OK"));
                    }
                    else
                    {
                        // A missing terminal is answered with status 500 and the TerminalNotFound
                        // code as a string, not with NoContent.
                        _builder.AddHttpStatusCode(HttpStatusCode.InternalServerError);
                        _builder.AddMessageError(((int)ErrorCode.TerminalNotFound).ToString(), "The terminal doesn't exist");
                    }
                }
                else
                {
                    validationResults.ForEach(error => _builder.AddMessageError(((int)ErrorCode.WrongTerminalIdRequest).ToString(), error.Message));
                    _builder.AddHttpStatusCode(HttpStatusCode.BadRequest);
                }
            }
            catch (Exception)
            {
                // Exceptions are reported with code "500" rather than an ErrorCode value, and
                // LogErrorAndCreate logs them as well.
                _builder.AddHttpStatusCode(HttpStatusCode.InternalServerError);
                _builder.AddMessageError(((int)HttpStatusCode.InternalServerError).ToString(), Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_UNEXPECTED_ERROR"));
            }

            return _builder.LogErrorAndCreate();
        }
    }
}
