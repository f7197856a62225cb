/*
 * Changes the external request id of a stored terminal. Handle runs the injected rules on the
 * incoming DTO, maps a valid DTO to a TerminalRepositoryDto through
 * UpdateExternalRequestIdTerminalDtoProfile, and asks the repository to write it. The outcome is
 * recorded on a result builder: 204 with a success message when the repository reports success,
 * 400 with one error per validation result when validation fails, and 500 when the repository
 * returns false or any exception other than NonExistingKeyException is thrown.
 * NonExistingKeyException escapes to the caller unchanged. The builder is created once per
 * interactor and is used by every Handle call on that instance.
 */
using System;
using System.Linq;
using System.Net;
using Bralavia.Business.Common.UseCases.Interfaces;
using Bralavia.Business.Common.UseCases.Mappers;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Business.Terminals.UseCases.Interfaces;
using Bralavia.Business.Terminals.UseCases.Mappers;
using Bralavia.Core.ExtensionMethods;
using Bralavia.Core.Infrastructure.Exceptions;
using Bralavia.Core.UseCases.Builders;
using Bralavia.Core.UseCases.Interfaces;

namespace Bralavia.Business.Terminals.UseCases.Interactors
{
    /// <summary>
    /// Interactor to update the external request id of a Terminal
    /// </summary>
    public class UpdateExternalRequestIdTerminalInteractor : IInteractorRequestHandler<UpdateExternalRequestIdTerminalInDto, UpdateExternalRequestIdTerminalOutDto>
    {
        // Variables
        private readonly ITerminalRepository _terminalRepository;
        /// <summary>
        /// Created in the constructor rather than injected; Handle sets its status and messages and
        /// returns whatever its Create call produces.
        /// </summary>
        private readonly IRequestResultBuilder<UpdateExternalRequestIdTerminalOutDto> _builder;
        /// <summary>
        /// The profile passed here decides which fields of the incoming DTO reach the repository
        /// DTO.
        /// </summary>
        private readonly Mapper<UpdateExternalRequestIdTerminalInDto, TerminalRepositoryDto> _inDtoToRepository;
        private readonly IGeneralParamServices _generalParamServices;
        private readonly ITerminalCommonServices _terminalCommonServices;
        /// <summary>
        /// Its Validate result is read as a list of failures: an empty sequence means the DTO may
        /// be written.
        /// </summary>
        private readonly IRules<UpdateExternalRequestIdTerminalInDto> _updateTerminalRules;

        /// <summary>
        /// Builder
        /// </summary>
        /// <param name="terminalRepository">Terminal repository</param>
        /// <param name="generalParamServices">General Params services</param>
        /// <param name="terminalCommonServices">Terminal common services</param>
        /// <param name="updateTerminalRules">udpate terminal rules</param>
        public UpdateExternalRequestIdTerminalInteractor(
             ITerminalRepository terminalRepository,
             IGeneralParamServices generalParamServices,
             ITerminalCommonServices terminalCommonServices,
            IRules<UpdateExternalRequestIdTerminalInDto> updateTerminalRules) 
        {
             _terminalRepository = terminalRepository;
             _builder = new RequestResultBuilder<UpdateExternalRequestIdTerminalOutDto>();
            _inDtoToRepository = new Mapper<UpdateExternalRequestIdTerminalInDto, TerminalRepositoryDto>(new UpdateExternalRequestIdTerminalDtoProfile());
             _generalParamServices = generalParamServices;
            _terminalCommonServices = terminalCommonServices;
            _updateTerminalRules = updateTerminalRules;
         }

        /// <summary>
        /// Validates the given data and updates the external request id of the terminal
        /// </summary>
        /// <param name="updateExternalRequestIdTerminalInDto">Object of UpdateExternalRequestIdTerminalInDto with the information to check</param>
        /// <returns>Result with the status code and messages</returns>
        public IRequestResult<UpdateExternalRequestIdTerminalOutDto> Handle(UpdateExternalRequestIdTerminalInDto updateExternalRequestIdTerminalInDto)
         {
            try
            {
                // Validation runs before mapping, so the repository is never called for a DTO that
                // fails a rule.
                var validationErrors = _updateTerminalRules.Validate(updateExternalRequestIdTerminalInDto);

                if (!validationErrors.Any())
                {
                    var terminalToUpdate = _inDtoToRepository.Map(updateExternalRequestIdTerminalInDto);
                    // If mapping gives null, neither branch sets a status or message, and Create
                    // runs on the builder as it was left.
                    if (terminalToUpdate != null)
                    {
                        // A failed write is signalled by a false return, not an exception, and is
                        // reported as 500 with a generic message.
                        if (_terminalRepository.UpdateExternalRequestIdTerminal(terminalToUpdate, null))
                        {
                            _builder.AddHttpStatusCode(HttpStatusCode.NoContent);
                            _builder.AddMessage("external request Id was updated successfully");
                        }
                        else
                        {
                            _builder.AddHttpStatusCode(HttpStatusCode.InternalServerError);
                            _builder.AddMessageError(((int)HttpStatusCode.InternalServerError).ToString(), "Unexpected error");
                        }
                    }
                }
                else
                {
                    // Every validation message is added under the code string "400" taken from the
                    // enum value; the status itself is set after all messages.
                    validationErrors.ForEach(error => _builder.AddMessageError(((int)HttpStatusCode.BadRequest).ToString(), error.Message));
                    _builder.AddHttpStatusCode(HttpStatusCode.BadRequest);
                }
             }
            catch (NonExistingKeyException)
            {
                // Rethrown unchanged so the caller, not this method, decides how a missing
                // terminal is reported; without this clause the general catch below would turn it
                // into a 500.
                throw;
            }
            catch (Exception)
            {
                // Any other failure, including one thrown during validation or mapping, becomes
                // 500 with a generic message.
                _builder.AddHttpStatusCode(HttpStatusCode.InternalServerError);
                _builder.AddMessageError(((int)HttpStatusCode.InternalServerError).ToString(), "Unexpected error");
            }
            return _builder.Create();
         }
     }
}
