using System;
using System.Collections.Generic;
namespace Bralavia.Business.Terminal.UseCases.Validators
{
  /// <summary>
  /// Fluent builder of validation rules; each AddRule returns the validator so calls can be
  /// chained.
  /// </summary>
  public interface IValidator<T>
  {
    IValidator<T> AddRule(Func<T, Boolean> validationRule, string message);

    IValidator<T> AddRule(Func<T, Boolean> validationRule);

    /// <summary>
    /// The boolean lets a rule be added conditionally: false leaves it out.
    /// </summary>
    IValidator<T> AddRule(Func<T, Boolean> validationRule, bool addRule, string message);

    IEnumerable<ValidationRule<T>> Rules { get; }

    IEnumerable<ValidationResult> Validate(T validationSubject);

    bool IsValid(T validationSubject);
  }
}
