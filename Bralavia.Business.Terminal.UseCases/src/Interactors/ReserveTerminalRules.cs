/*
 * Registers two rules for reserving a terminal, terminal id first and then account id, each with a
 * fixed English message, through two separate AddRule calls on Validation.
 */
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.UseCases.Interfaces;
using Bralavia.Business.Terminal.UseCases.Validators;

namespace Bralavia.Business.Terminal.UseCases.Interactors
{
    public class ReserveTerminalRules : Rules<ReserveTerminalInDto>
    {
        private readonly ReserveTerminalValidations _validations;

        public ReserveTerminalRules(IValidations<ReserveTerminalInDto> validations)
        {
            // The cast throws InvalidCastException unless the injected validations are
            // ReserveTerminalValidations.
            _validations = (ReserveTerminalValidations)validations;
            Configure();
        }

        public void Configure()
        {
            Validation
                .AddRule(_validations.ValidateTerminalId, "Invalid TerminalId");
            Validation
                .AddRule(_validations.ValidateAccountId, "Invalid AccountId");
        }
    }
}
