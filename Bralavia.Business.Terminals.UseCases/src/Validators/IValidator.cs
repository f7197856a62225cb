/*
 * Builder contract for validators: each AddRule overload registers a predicate, optionally with a
 * message or a flag, and returns the validator so registrations chain; Validate and IsValid then
 * run them.
 */
using System;
using System.Collections.Generic;

namespace Bralavia.Business.Terminals.UseCases.Validators
{
    public interface IValidator<T>
    {
		IValidator<T> AddRule(Func<T, bool> validationRule, string message);
        IValidator<T> AddRule(Func<T, bool> validationRule);
        IValidator<T> AddRule(Func<T, bool> validationRule, bool addRule, string message);
        IEnumerable<ValidationRule<T>> Rules { get; }
        IEnumerable<ValidationResult> Validate(T validationSubject);
        bool IsValid(T validationSubject);
     }
}
