/*
 * Pairs a predicate that returns true for a valid T with the message reported when it fails.
 */
using System;

namespace Bralavia.Business.Terminal.UseCases.Validators
{
  public class ValidationRule<T>
  {
    public ValidationRule(Func<T, bool> rule, string message = null)
    {
      RuleFunction = rule;
      Message = message;
    }

    public Func<T, bool> RuleFunction { get; }
    public string Message { get; }
  }
}
