/*
 * Contract for rule sets that check a value of type T, report each failed rule as a
 * ValidationResult, and answer validity as a boolean.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Core.UseCases.Interfaces;
using Bralavia.Business.Terminal.UseCases.Validators;
using WELVOLIA.Common;

namespace Bralavia.Business.Terminal.UseCases.Interfaces
{
  public interface IRules<T>
  {
    void Configure();
    IEnumerable<ValidationResult> Validate(T entity);
    bool IsValid(T entity);
  }
}
