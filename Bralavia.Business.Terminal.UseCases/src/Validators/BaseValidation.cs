/*
 * Holds an ordered list of predicate rules for a T and checks a value against them. Each AddRule
 * overload appends a rule and returns this, so calls can be chained; the three-argument form
 * appends only when addRule is true.
 */
using System.Collections.Generic;
using System.Linq;

namespace Bralavia.Business.Terminal.UseCases.Validators
{
  public class BaseValidation<T> : IValidator<T>
  {
    #region Privates
    private List<ValidationRule<T>> _rules;

    #endregion
    #region Publics

    public IEnumerable<ValidationRule<T>> Rules { get { return _rules; } }
    #endregion
    #region Constructors
    public BaseValidation()
    {
      _rules = new List<ValidationRule<T>>();
    }
    #endregion
    #region IValidator Publics
    public IValidator<T> AddRule(System.Func<T, bool> validationRule)
    {
      _rules.Add(new ValidationRule<T>(validationRule, string.Empty));
      return this;
    }

    public IValidator<T> AddRule(System.Func<T, bool> validationRule, string message)
    {
      _rules.Add(new ValidationRule<T>(validationRule, message));
      return this;
    }

    public IValidator<T> AddRule(System.Func<T, bool> validationRule, bool addRule, string message)
    {
      if (addRule)
        _rules.Add(new ValidationRule<T>(validationRule, message));
      return this;
    }

    /// <summary>
    /// Runs every rule in the order added and returns only the failures, each with IsValid false
    /// and its rule's message. With rule A passing and rule B failing with "x", the result holds
    /// one entry with "x"; an empty list means valid.
    /// </summary>
    public IEnumerable<ValidationResult> Validate(T validationSubject)
    {
      List<ValidationResult> validationResults = new List<ValidationResult>();
      foreach (var rule in Rules)
      {
        bool isValid = rule.RuleFunction(validationSubject);
        if (!isValid)
        {
          ValidationResult result = new ValidationResult { IsValid = isValid, Message = rule.Message };
          validationResults.Add(result);
        }
      }
      return validationResults;
    }

    public bool IsValid(T validationSubject)
    {
      // Any stops at the first failing rule, so unlike Validate, later rules are not run.
      return !Rules.Any(r => !r.RuleFunction(validationSubject));
    }
    #endregion
  }
}
