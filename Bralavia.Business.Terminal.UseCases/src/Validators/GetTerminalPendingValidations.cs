/*
 * Checks the bare serial-number string used to query pending terminals; the one check passes only
 * when the IsNullOrEmpty extension returns false for it.
 */
namespace Bralavia.Business.Terminal.UseCases.Validators
{
	using Bralavia.Core.ExtensionMethods;
	using Bralavia.Business.Common.Enums;
	using Bralavia.Business.Common.UseCases.Entities;
	using Bralavia.Business.Terminal.Interfaces.Interfaces;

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
