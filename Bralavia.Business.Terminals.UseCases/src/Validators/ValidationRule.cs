/*
 * Pairs a predicate with the message reported when it returns false; the message defaults to null.
 */
using System;

namespace Bralavia.Business.Terminals.UseCases.Validators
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
