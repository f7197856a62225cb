/*
 * Builds the rule set for a serial-number string. The constructor casts the injected validations
 * to GetTerminalPendingValidations and calls Configure, which registers ValidateSerialNumber with
 * the message returned when it fails.
 */
using Bralavia.Business.Terminals.UseCases.Interfaces;
using Bralavia.Business.Terminals.UseCases.Validators;

namespace Bralavia.Business.Terminals.UseCases.Interactors
{
    /// <summary>
    /// GetTerminalPendingRules
    /// </summary>
    public class GetTerminalPendingRules : Rules<string>
    {
        private readonly GetTerminalPendingValidations _validations;
        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="validations">Validations</param>
        public GetTerminalPendingRules(IValidations<string> validations)
        {
            // A different IValidations<string> implementation makes this cast throw during
            // construction.
            this._validations = (GetTerminalPendingValidations)validations;
            this.Configure();

        }

        /// <inheritdoc cref="IRules{TDomainObject}.Configure" />
        public void Configure()
        {
            Validation.AddRule(this._validations.ValidateSerialNumber,
              "Serial number cannot be null, empty or only spaces");

        }
    }
}
