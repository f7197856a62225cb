/*
 * Inserts a new terminal. It first fills in a missing activation date, then validates the input
 * DTO with the injected rules, maps it to the repository shape and calls InsertTerminal. The
 * outcome goes onto one builder held by the interactor. Success gives OK with a localized message,
 * and a validation failure gives BadRequest with each rule message. Duplicate and missing keys
 * raised during the insert get their own statuses. When the date is filled, Handle changes the
 * caller's DTO in place.
 */
using System;
using System.Linq;
using System.Net;
using Bralavia.Business.Common.UseCases.Interfaces;
using Bralavia.Business.Common.UseCases.Mappers;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Business.Terminal.UseCases.Interfaces;
using Bralavia.Business.Terminal.UseCases.Mappers;
using Bralavia.Core.ExtensionMethods;
using Bralavia.Core.Infrastructure.Exceptions;
using Bralavia.Core.UseCases.Builders;
using Bralavia.Core.UseCases.Interfaces;
using Bralavia.Database;
using WELVOLIA.Common;

namespace Bralavia.Business.Terminal.UseCases.Interactors
{
    public class InsertTerminalInteractor : IInteractorRequestHandler<InsertTerminalInDto, InsertTerminalOutDto>
    {
        private readonly ITerminalRepository _terminalRepository;
        /// <summary>
        /// The constructor creates this builder once, and every Handle call on this instance reuses
        /// it.
        /// </summary>
        private readonly IRequestResultBuilder<InsertTerminalOutDto> _builder;

        private readonly Mapper<InsertTerminalInDto, TerminalRepositoryDto> _inDtoToRepository;

        private readonly IGeneralParamServices _generalParamServices;
        private readonly ITerminalCommonServices _terminalCommonServices;
        private readonly IRules<InsertTerminalInDto> _insertTerminalRules;

        /// <summary>
        /// All four arguments are required, and any null one throws ArgumentNullException.
        /// </summary>
        public InsertTerminalInteractor(ITerminalRepository TerminalRepository, IGeneralParamServices GeneralParamServices
            , ITerminalCommonServices terminalCommonServices, IRules<InsertTerminalInDto> insertTerminalRules
            )
        {
            _terminalRepository = TerminalRepository ??
                                throw new ArgumentNullException(nameof(TerminalRepository));
            _generalParamServices = GeneralParamServices ??
                                    throw new ArgumentNullException(nameof(GeneralParamServices));
            _builder = new RequestResultBuilder<InsertTerminalOutDto>();
            _inDtoToRepository = new Mapper<InsertTerminalInDto, TerminalRepositoryDto>(
                                            new InsertTerminalDtoProfile());
            _terminalCommonServices = terminalCommonServices ?? throw new ArgumentNullException(nameof(terminalCommonServices));
            _insertTerminalRules = insertTerminalRules ?? throw new ArgumentNullException(nameof(insertTerminalRules));
        }

        public IRequestResult<InsertTerminalOutDto> Handle(InsertTerminalInDto insertTerminalInDto)
        {
            try
            {
                // DateTime.MinValue is the default of an unset DateTime, so an omitted activation
                // date becomes WGDB.Now. This runs before validation so the rules see the filled
                // value.
                if(insertTerminalInDto.ActivationDate == DateTime.MinValue)
                {
                    insertTerminalInDto.ActivationDate = WGDB.Now;
                }
                var validationResults = _insertTerminalRules.Validate(insertTerminalInDto);
                if (!validationResults.Any())
                {
                    var terminal = _inDtoToRepository.Map(insertTerminalInDto);
                    if (terminal != null)
                    {
                        _terminalRepository.InsertTerminal(terminal);
                        _builder.AddHttpStatusCode(HttpStatusCode.OK);
                        _builder.AddMessage(Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_DATA_INSERTED_OK"));
                    }
                }
                else
                {
                    validationResults.ForEach(error => _builder.AddMessageError(((int)HttpStatusCode.BadRequest).ToString(), error.Message));
                    _builder.AddHttpStatusCode(HttpStatusCode.BadRequest);
                }

            }
            catch (DuplicatedKeyException)
            {
                // These specific catches must come before catch (Exception), because C# rejects a
                // general handler placed ahead of a derived one. A DuplicatedKeyException becomes
                // status 400.
                _builder.AddHttpStatusCode(HttpStatusCode.BadRequest);
                _builder.AddMessageError(((int)HttpStatusCode.BadRequest).ToString(), "Duplicated Key Exception");
            }
            catch (NonExistingKeyException)
            {
                // A NonExistingKeyException becomes status NotFound.
                _builder.AddHttpStatusCode(HttpStatusCode.NotFound);
                _builder.AddMessageError(((int)HttpStatusCode.NoContent).ToString(), "Key not founded");
            }
            catch (Exception)
            {
                // Any other exception becomes status 500 with the localized unexpected-error
                // message.
                _builder.AddHttpStatusCode(HttpStatusCode.InternalServerError);
                _builder.AddMessageError(((int)HttpStatusCode.InternalServerError).ToString(), Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_UNEXPECTED_ERROR"));
            }

            return _builder.Create();
        }
    }
}
