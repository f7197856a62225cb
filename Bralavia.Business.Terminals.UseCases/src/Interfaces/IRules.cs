/*
 * Contract for rule sets over T: Configure registers rules, Validate returns results, and IsValid
 * gives a yes-or-no answer.
 */
using System.Collections.Generic;
using Bralavia.Business.Terminals.UseCases.Validators;

namespace Bralavia.Business.Terminals.UseCases.Interfaces
{
    public interface IRules<T>
    {
        void Configure();
        IEnumerable<ValidationResult> Validate(T entity);
        bool IsValid(T entity);
    }
}
