/*
 * Builds the rules for looking up a terminal by id, registering one rule that checks the
 * ExternalRequestId of a TerminalByIdFilter.
 */
using Bralavia.Business.Terminal.Filters.Filters;
using Bralavia.Business.Terminals.UseCases.Interfaces;
using Bralavia.Business.Terminals.UseCases.Validators;

namespace Bralavia.Business.Terminals.UseCases.Interactors
{
    /// <summary>
    /// GetTerminalByIdRules
    /// </summary>
    public class GetTerminalByIdRules : Rules<TerminalByIdFilter>
    {
        private readonly GetTerminalByIdValidations _validations;
        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="validations">Validations</param>
        public GetTerminalByIdRules(IValidations<TerminalByIdFilter> validations)
        {
            // The injected validations must be GetTerminalByIdValidations; any other
            // implementation fails this cast during construction.
            this._validations = (GetTerminalByIdValidations)validations;
            // Configure runs in the constructor so the rule exists before the first Validate call.
            this.Configure();

        }

        /// <inheritdoc cref="IRules{TDomainObject}.Configure" />
        public void Configure()
        {
            Validation.AddRule(this._validations.ExternalRequestIdNotNullOrEmpty,
              "External Request Id cannot be null or empty");


        }
    }
}
