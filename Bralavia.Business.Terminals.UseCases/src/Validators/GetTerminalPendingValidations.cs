/*
 * Predicate for pending-terminal lookups: the serial number string passes only when it is not null
 * or empty.
 */
using Bralavia.Core.ExtensionMethods;

namespace Bralavia.Business.Terminals.UseCases.Validators
{
    public class GetTerminalPendingValidations : IValidations<string>
    {
		
		public GetTerminalPendingValidations()
        {
			
        }
		
        public bool ValidateSerialNumber(string serialNumber)
        {
            return !serialNumber.IsNullOrEmpty();
        }

    }
}
