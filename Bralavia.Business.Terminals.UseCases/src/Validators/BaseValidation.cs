/*
 * Holds an ordered list of predicate rules for T and evaluates them. The AddRule overloads append
 * a rule and return the same validator so calls can be chained. Validate reports every failing
 * rule, while IsValid only answers whether all of them pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bralavia.Business.Terminals.UseCases.Validators
{
    public class BaseValidation<T> : IValidator<T>
    {
        private List<ValidationRule<T>> _rules;

        public BaseValidation()
        {
            _rules = new List<ValidationRule<T>>();
        }

        public IValidator<T> AddRule(Func<T, bool> validationRule)
        {
            // A rule added without a message reports string.Empty when it fails.
            _rules.Add(new ValidationRule<T>(validationRule, string.Empty));
            return this;

        }

        public IValidator<T> AddRule(Func<T, bool> validationRule, string message)
        {

            _rules.Add(new ValidationRule<T>(validationRule, message));
            return this;

        }
        
        public IValidator<T> AddRule(Func<T, bool> validationRule,bool addRule, string message)
        {

            // The rule is appended only when addRule is true, which lets callers register
            // conditional rules without breaking the chain.
            if (addRule) _rules.Add(new ValidationRule<T>(validationRule, message));

            return this;

        }

        public IEnumerable<ValidationRule<T>> Rules => _rules;

        /// <summary>
        /// Runs every rule in insertion order without stopping. An empty list means success, and
        /// two failing rules give two results carrying their own messages.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(T validationSubject)
        {
            List<ValidationResult> result = new List<ValidationResult>();
            foreach (ValidationRule<T> rule in Rules)
            {
                var isValid = rule.RuleFunction(validationSubject);
                if (!isValid)
                {
                    var validationResult = new ValidationResult()
                    {
                        IsValid = isValid,
                        Message = rule.Message
                    };
                    result.Add(validationResult);
                }
            }
            return result;
        }

        public bool IsValid(T validationSubject)
        {
            // Any stops at the first failing rule, so later rules are not run once one fails.
            return !Rules.Any(r => !r.RuleFunction(validationSubject));
        }
    }
}
