/*
 * Carries one failed rule's outcome: its IsValid flag and message.
 */
namespace Bralavia.Business.Terminals.UseCases.Validators
{
    public class ValidationResult
    {
        public bool IsValid { get; set; }

        public string Message { get; set; }
    }
}
