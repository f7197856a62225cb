/*
 * Registers one rule for looking up a pending terminal by its serial-number string, with the
 * localized serial-number length message; the cast throws unless the injected validations are
 * GetTerminalPendingValidations.
 */
using Bralavia.Business.Terminal.UseCases.Interfaces;
using Bralavia.Business.Terminal.UseCases.Validators;
using WELVOLIA.Common;

namespace Bralavia.Business.Terminal.UseCases.Interactors
{
    public class GetTerminalPendingRules : Rules<string>
    {
        private readonly GetTerminalPendingValidations _validations;

        public GetTerminalPendingRules(IValidations<string> validations)
        {
            _validations = (GetTerminalPendingValidations)validations;
            Configure();
        }

        public void Configure()
        {
            Validation
                .AddRule(_validations.ValidateSerialNumber, Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_SERIAL_NUMBER_LENGTH"));
        }
    }
}
