/*
 * Registers the single rule for updating a terminal's external request id, paired with the
 * localized not-declared message. Construction runs Configure, so the rules are ready as soon as
 * the object exists.
 */
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.UseCases.Interfaces;
using Bralavia.Business.Terminal.UseCases.Validators;
using WELVOLIA.Common;

namespace Bralavia.Business.Terminal.UseCases.Interactors
{
    public class UpdateExternalRequestIdTerminalRules : Rules<UpdateExternalRequestIdTerminalInDto>
    {
        private readonly UpdateExternalRequestIdTerminalValidations _validations;

        public UpdateExternalRequestIdTerminalRules(
            IValidations<UpdateExternalRequestIdTerminalInDto> validations
            )
        {
            // Any other IValidations implementation throws InvalidCastException at this cast.
            _validations = (UpdateExternalRequestIdTerminalValidations)validations;
            Configure();
        }

        public void Configure()
        {
            Validation
                .AddRule(_validations.ValidateExternalRequestId, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_EXTERNAL_REQUEST_ID_NOT_DECLARED"));
        }
    }
}
