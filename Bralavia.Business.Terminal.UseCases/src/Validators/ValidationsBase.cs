/*
 * Decimal extension: IsPercentage is true for 0 through maxValue inclusive, so 100 passes and
 * 100.01 fails.
 */
namespace Bralavia.Business.Terminal.UseCases.Validators
{
	public static class ValidationsBase
	{
		public static bool IsPercentage(this decimal value, decimal maxValue = 100m) => !(value < decimal.Zero || value > maxValue);
	}
}
