/*
 * Checks two string fields of an assign-from-pending request, one method per field; each method
 * returns true only when the IsNullOrEmpty extension returns false for that field.
 */
namespace Bralavia.Business.Terminal.UseCases.Validators
{
	using Bralavia.Core.ExtensionMethods;
	using Bralavia.Business.Terminal.Interfaces.Dtos;
	using Bralavia.Business.Terminal.Interfaces.Interfaces;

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
			// This check runs apart from the SerialNumber check, so one request can pass one and
			// fail the other.
			return !assignTerminalFromPendingInDto.ExternalRequestId.IsNullOrEmpty();
		}
	}
}
