/*
 * Checks a reserve request three ways; only the first fails on a null request, and the id checks
 * return true for null.
 */
namespace Bralavia.Business.Terminal.UseCases.Validators
{
	using Bralavia.Business.Terminal.Interfaces.Dtos;
	using Bralavia.Business.Terminal.Interfaces.Interfaces;

	public class ReserveTerminalValidations : IValidations<ReserveTerminalInDto>
	{
		public ReserveTerminalValidations()
		{
		}

		public bool ValidateNotNullEntity(ReserveTerminalInDto terminal)
		{
			return terminal != null;
		}

		public bool ValidateAccountId(ReserveTerminalInDto terminal)
		{
			// Only 0 fails this check; any other value, negative ones included, passes.
			return terminal == null || terminal.AccountId != 0;
		}

		public bool ValidateTerminalId(ReserveTerminalInDto terminal)
		{
			return terminal == null || terminal.TerminalId != 0;
		}
	}
}
