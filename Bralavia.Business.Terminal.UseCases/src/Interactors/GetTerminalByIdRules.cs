/*
 * Holds one rule for terminal lookups by filter: the external request id must be present, and a
 * failure is reported with a fixed English message.
 */
using Bralavia.Business.Terminal.Filters.Filters;
using Bralavia.Business.Terminal.UseCases.Interfaces;
using Bralavia.Business.Terminal.UseCases.Validators;

namespace Bralavia.Business.Terminal.UseCases.Interactors
{
    public class GetTerminalByIdRules : Rules<TerminalByIdFilter>
    {
        private readonly GetTerminalByIdValidations _validations;

        public GetTerminalByIdRules(IValidations<TerminalByIdFilter> validations)
        {
            _validations = (GetTerminalByIdValidations)validations;
            // The constructor registers the rules, so callers get a ready instance without calling
            // Configure.
            Configure();
        }

        public void Configure()
        {
            Validation
                .AddRule(_validations.ExternalRequestIdNotNullOrEmpty, "External Request Id cannot be null or empty");
        }
    }
}
