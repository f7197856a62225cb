/*
 * Predicates for assigning a pending terminal: each passes when the DTO's SerialNumber, or its
 * ExternalRequestId, is not null or empty, and a null DTO throws NullReferenceException instead of
 * returning false.
 */
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Core.ExtensionMethods;

namespace Bralavia.Business.Terminals.UseCases.Validators
{
    public class AssignTerminalFromPendingValidations : IValidations<AssignTerminalFromPendingInDto>
    {
		
		public AssignTerminalFromPendingValidations()
        {
			
        }
		
        public bool ValidateSerialNumber(AssignTerminalFromPendingInDto assignTerminalFromPendingInDto)
        {
            return !assignTerminalFromPendingInDto.SerialNumber.IsNullOrEmpty();
        }

        public bool ValidateExternalId(AssignTerminalFromPendingInDto assignTerminalFromPendingInDto)
        {
            return !assignTerminalFromPendingInDto.ExternalRequestId.IsNullOrEmpty();
        }
    }
}
