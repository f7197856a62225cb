/*
 * One rule outcome: whether it passed and the rule's message.
 */
namespace Bralavia.Business.Terminal.UseCases.Validators
{
  public class ValidationResult
  {
    public bool IsValid { get; set; }

    public string Message { get; set; }
  }
}
