/*
 * Updates a stored terminal. Handle validates the incoming DTO with the injected rules, maps a
 * valid one to a TerminalRepositoryDto through UpdateTerminalDtoProfile, sets its currency ISO
 * code from the general parameters, and hands it to the repository. Results go to a builder: 204
 * on a successful write, 400 with one error per validation result, and 500 when the repository
 * returns false or an unexpected exception occurs. DuplicatedKeyException and
 * NonExistingKeyException are rethrown for the caller to handle. The constructor rejects null
 * dependencies up front, so Handle uses them without further checks.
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
    /// Interactor to Update a Terminal
    /// </summary>
    public class UpdateTerminalInteractor : IInteractorRequestHandler<UpdateRequestExternalIdTerminalInDto, UpdateTerminalOutDto>
    {
        // Variables
        private readonly ITerminalRepository _terminalRepository;
        private readonly IRequestResultBuilder<UpdateTerminalOutDto> _builder;
        private readonly Mapper<UpdateRequestExternalIdTerminalInDto, TerminalRepositoryDto> _inDtoToDomain;
        private readonly IGeneralParamServices _generalParamServices;
        private readonly ITerminalCommonServices _terminalCommonServices;
        private readonly IRules<UpdateRequestExternalIdTerminalInDto> _updateTerminalRules;

        /// <summary>
        /// Builder
        /// </summary>
        /// <param name="terminalRepository">Terminal repository</param>
        public UpdateTerminalInteractor(
            ITerminalRepository terminalRepository, 
            IGeneralParamServices generalParamServices, 
            ITerminalCommonServices terminalCommonServices, 
            IRules<UpdateRequestExternalIdTerminalInDto> updateTerminalRules)
        {
            // Each dependency is null-checked here, so a missing registration fails at
            // construction with an ArgumentNullException naming the parameter, rather than later
            // inside Handle.
            _terminalRepository = terminalRepository ?? throw new ArgumentNullException(nameof(terminalRepository));
            _builder = new RequestResultBuilder<UpdateTerminalOutDto>();
            _inDtoToDomain = new Mapper<UpdateRequestExternalIdTerminalInDto, TerminalRepositoryDto>(new UpdateTerminalDtoProfile());
            _generalParamServices = generalParamServices ?? throw new ArgumentNullException(nameof(generalParamServices));
            _terminalCommonServices = terminalCommonServices ?? throw new ArgumentNullException(nameof(terminalCommonServices));
            _updateTerminalRules = updateTerminalRules ?? throw new ArgumentNullException(nameof(updateTerminalRules));
        }

        /// <summary>
        /// Validates the given data and updates the Terminal.
        /// </summary>
        /// <param name="updateTerminalInDto">Object of UpdateTerminalInDto whit the terminal information to update</param>
        /// <returns>Json object with response</returns>
        public IRequestResult<UpdateTerminalOutDto> Handle(UpdateRequestExternalIdTerminalInDto updateTerminalInDto)
        {
            try
            {

                // An empty result means every rule passed; only then is the terminal mapped and
                // written.
                var validations = _updateTerminalRules.Validate(updateTerminalInDto);

                if (!validations.Any())
                {
                    var terminal = _inDtoToDomain.Map(updateTerminalInDto);
                    // A null mapping result leaves the builder with no status or message before
                    // Create.
                    if (terminal != null)
                    {
                        // The ISO code comes from the RegionalOptions/CurrencyISOCode general
                        // parameter, not from the request, and replaces any value the mapper set;
                        // "USD" is passed as the third argument to GetString.
                        terminal.IsoCode = _generalParamServices.GetString("RegionalOptions", "CurrencyISOCode", "USD");
                        // Success of the write is reported as a boolean; false becomes 500 with a
                        // generic error.
                        if (_terminalRepository.UpdateTerminal(terminal, null))
                        {
                            _builder.AddHttpStatusCode(HttpStatusCode.NoContent);
                            _builder.AddMessage("data was updated successfully");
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
                    // Each failure message is added under the code string "400" before the status
                    // is set.
                    validations.ForEach(error => _builder.AddMessageError(((int)HttpStatusCode.BadRequest).ToString(), error.Message));
                    _builder.AddHttpStatusCode(HttpStatusCode.BadRequest);
                }
            }
            catch (DuplicatedKeyException)
            {
                // Both key exceptions pass through unchanged so the caller reports duplicates and
                // missing terminals itself; without these clauses the general catch below would
                // turn them into 500.
                throw;
            }
            catch (NonExistingKeyException)
            {
                throw;
            }
            catch (Exception)
            {
                // Every other exception, from validation, mapping, parameter lookup or the
                // repository, is reported as 500.
                _builder.AddHttpStatusCode(HttpStatusCode.InternalServerError);
                _builder.AddMessageError(((int)HttpStatusCode.InternalServerError).ToString(), "Unexpected error");
            }
            return _builder.Create();
        }
    }
}
