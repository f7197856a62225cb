/*
 * Single predicate for get-by-id filters: passes when ExternalRequestId is not null or empty, and
 * a null filter throws NullReferenceException.
 */
using Bralavia.Business.Terminal.Filters.Filters;
using Bralavia.Core.ExtensionMethods;

namespace Bralavia.Business.Terminals.UseCases.Validators
{
    public class GetTerminalByIdValidations : IValidations<TerminalByIdFilter>
    {
		
		public GetTerminalByIdValidations()
        {
			
        }

        public bool ExternalRequestIdNotNullOrEmpty(TerminalByIdFilter terminalByIdFilter)
        {
            return !terminalByIdFilter.ExternalRequestId.IsNullOrEmpty();
        }
    }
}
