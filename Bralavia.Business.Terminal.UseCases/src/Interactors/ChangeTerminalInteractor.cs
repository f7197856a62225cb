/*
 * Handles a terminal change request in three stages: it fills unset fields with defaults, runs the
 * injected rules over the input, and, when no rule fails, maps that input into two shapes and
 * writes each one through the terminal repository. Sentinel values mark unset fields:
 * DateTime.MinValue for the activation date and int.MinValue for status and terminal type. The
 * result builder records the outcome as an HTTP status plus messages. It gives 200 only when both
 * repository writes return true, 400 for rule failures or a duplicated key, 404 for a missing key,
 * and 500 for a failed write or any other exception.
 */
using System;
using System.Linq;
using System.Net;
using Bralavia.Business.Common.UseCases.Interfaces;
using Bralavia.Business.Common.UseCases.Mappers;
using Bralavia.Business.Terminal.Domain.Constants;
using Bralavia.Business.Terminal.Domain.Enums;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Business.Terminal.UseCases.Interfaces;
using Bralavia.Business.Terminal.UseCases.Mappers;
using Bralavia.Business.Terminal.UseCases.Validators;
using Bralavia.Core.Infrastructure.Exceptions;
using Bralavia.Core.UseCases.Builders;
using Bralavia.Core.UseCases.Interfaces;
using Bralavia.Terminals.Application.BusinessLayer.Terminal;
using WELVOLIA.Common;

namespace Bralavia.Business.Terminal.UseCases.Interactors
{
    public class ChangeTerminalInteractor : IInteractorRequestHandler<ChangeTerminalInDto, ChangeTerminalOutDto>
    {
        private readonly ITerminalRepository _terminalRepository;
        private readonly IRequestResultBuilder<ChangeTerminalOutDto> _builder;
        private readonly IGeneralParamServices _generalParamServices;
        private readonly ITerminalCommonServices _terminalCommonServices;
        /// <summary>
        /// Rules run on the request before any write; an empty result from Validate is the only
        /// path that reaches the repository.
        /// </summary>
        private readonly IRules<ChangeTerminalInDto> _updateTerminalRules;
        /// <summary>
        /// Both mappers read the same input DTO. This one builds the object passed to
        /// ChangeTerminal, and the next builds the record passed to UpdateTerminal.
        /// </summary>
        private readonly Mapper<ChangeTerminalInDto, TerminalRequestDto> _inDtoToTerminalRequest;
        private readonly Mapper<ChangeTerminalInDto, TerminalRepositoryDto> _inDtoToTerminalRepositoryDto;
        

        /// <summary>
        /// The four injected dependencies are required and throw ArgumentNullException when null.
        /// The builder and both mappers are created here rather than injected, each mapper from its
        /// own profile.
        /// </summary>
        public ChangeTerminalInteractor(
            ITerminalRepository terminalRepository,
            IGeneralParamServices generalParamServices,
            ITerminalCommonServices terminalCommonServices,
            IRules<ChangeTerminalInDto> updateTerminalRules)
        {
            _terminalRepository = terminalRepository ?? throw new ArgumentNullException(nameof(terminalRepository));
            _builder = new RequestResultBuilder<ChangeTerminalOutDto>();
            _generalParamServices = generalParamServices ?? throw new ArgumentNullException(nameof(generalParamServices));
            _terminalCommonServices = terminalCommonServices ?? throw new ArgumentNullException(nameof(terminalCommonServices));
            _updateTerminalRules = updateTerminalRules ?? throw new ArgumentNullException(nameof(updateTerminalRules));
            _inDtoToTerminalRequest = new Mapper<ChangeTerminalInDto, TerminalRequestDto>(new ChangeTerminalDtoProfile());
            _inDtoToTerminalRepositoryDto = new Mapper<ChangeTerminalInDto, TerminalRepositoryDto>(new ChangeTerminalTerminalRepositoryDtoProfile());
           
        }

        
        /// <summary>
        /// Writes defaults into the incoming DTO itself before validation, so the rules and both
        /// mappings see the filled values rather than the sentinels.
        /// </summary>
        public IRequestResult<ChangeTerminalOutDto> Handle(ChangeTerminalInDto changeTerminalInDto)
        {
            try
            {

                // DateTime.MinValue means no activation date was given, so the value of
                // Database.WGDB.Now is used instead.
                if(changeTerminalInDto.ActivationDate == DateTime.MinValue)
                {
                    changeTerminalInDto.ActivationDate = Database.WGDB.Now;
                }

                // For example, a request whose Status is int.MinValue is validated and written
                // with STATUS_PENDING.
                if(changeTerminalInDto.Status == int.MinValue)
                {
                    changeTerminalInDto.Status = (int)TerminalStatus.STATUS_PENDING;
                }

                // The terminal type uses the same int.MinValue sentinel and falls back to
                // ExternalNotAssigned.
                if (changeTerminalInDto.TerminalType == int.MinValue)
                {
                    changeTerminalInDto.TerminalType = (int)TerminalTypes.ExternalNotAssigned;
                }



                // Stays false unless UpdateTerminal runs and returns true.
                bool succeed = false;
                // Each failing rule yields one entry, and the else branch turns every entry into
                // its own error message.
                var errors = _updateTerminalRules.Validate(changeTerminalInDto);
                if (!errors.Any())
                {
                  
                    var terminalRequestDto = _inDtoToTerminalRequest.Map(changeTerminalInDto);
                    var terminalRepositoryDto = _inDtoToTerminalRepositoryDto.Map(changeTerminalInDto);
                    // Both repository writes happen only when the request mapping yields an
                    // object.
                    if (terminalRequestDto != null)
                    {
                        // ChangeTerminal runs first and UpdateTerminal follows it even when
                        // ChangeTerminal returns false, because the two results are combined only
                        // afterwards. An exception from ChangeTerminal skips UpdateTerminal and
                        // goes to the catch blocks.
                        bool succceedProv = _terminalRepository.ChangeTerminal(terminalRequestDto);
                        succeed = _terminalRepository.UpdateTerminal(terminalRepositoryDto);

                        // Both writes must return true for 200; if either returns false, the
                        // result is 500 with error code 204.
                        if (succceedProv && succeed)
                        {
                            _builder.AddHttpStatusCode(HttpStatusCode.OK);
                            _builder.AddMessage(Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_TERMINAL_UPDATE_OK"));
                        }
                        else
                        {
                            _builder.AddHttpStatusCode(HttpStatusCode.InternalServerError);
                            _builder.AddMessageError("204", Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_UNEXPECTED_ERROR"));
                        }
                    }
                }
                else
                {
                    // Each validation message becomes a separate error under the COMMON_ERROR_400
                    // code, and the status is set once after the loop. For example, three failing
                    // rules give three errors and a single 400.
                    foreach (ValidationResult error in errors)
                    {
                        _builder.AddMessageError(((int)TerminalActionResult.COMMON_ERROR_400).ToString(), error.Message);
                    }
                    _builder.AddHttpStatusCode(HttpStatusCode.BadRequest);
                }
            }
            catch (DuplicatedKeyException)
            {
                // A DuplicatedKeyException thrown anywhere in the try block becomes 400 rather
                // than 500, because this catch comes before the general one.
                _builder.AddHttpStatusCode(HttpStatusCode.BadRequest);
                _builder.AddMessageError("204", "Duplicated Key Exception");

            }
            catch (NonExistingKeyException)
            {
                // A NonExistingKeyException becomes 404.
                _builder.AddHttpStatusCode(HttpStatusCode.NotFound);
                _builder.AddMessageError("204", "Key not founded");
            }
            catch (Exception)
            {
                // Any other exception becomes 500 under the COMMON_ERROR_500 code, with the same
                // message used for a failed write.
                _builder.AddHttpStatusCode(HttpStatusCode.InternalServerError);
                _builder.AddMessageError(((int)TerminalActionResult.COMMON_ERROR_500).ToString(), Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_UNEXPECTED_ERROR"));
            }

            // Single exit: every path ends here, and the status and messages the builder has
            // collected become the result.
            return _builder.Create();
        }
    }
}
