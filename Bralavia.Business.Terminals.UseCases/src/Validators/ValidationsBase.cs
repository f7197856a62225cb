/*
 * Extension that checks a decimal lies between zero and maxValue, both inclusive.
 */
namespace Bralavia.Business.Terminals.UseCases.Validators
{
    public static class ValidationsBase
    {
        public static bool IsPercentage(this decimal value, decimal maxValue = 100)
        {
            return value >= 0 && value <= maxValue;
        }
    }
}
