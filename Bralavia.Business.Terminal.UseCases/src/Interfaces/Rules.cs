/*
 * Base for rule sets that validate a T. Each instance owns one BaseValidation<T>, created in the
 * constructor and exposed through Validation so rules can be added with its AddRule methods;
 * Validate and IsValid pass straight through to it.
 */
using System.Collections.Generic;
using Bralavia.Business.Terminal.UseCases.Validators;

namespace Bralavia.Business.Terminal.UseCases.Interfaces
{
  public abstract class Rules<T> : IRules<T>
  {
    #region Privates

    /// <summary>
    /// Validation
    /// </summary>
    private readonly BaseValidation<T> _validation;

    #endregion
    #region Publics

    /// <summary>
    /// Validation
    /// </summary>
    public BaseValidation<T> Validation
    {
      get { return _validation; }
    }
    #endregion
    #region Constructors
    public Rules()
    {
      _validation = new BaseValidation<T>();
    }
    #endregion
    #region Configuration

    public void Configure()
    {
    }
    #endregion
    #region IValidations Publics

    public IEnumerable<ValidationResult> Validate(T entity)
    {
      return Validation.Validate(entity);
    }

    public bool IsValid(T entity)
    {
      return Validation.IsValid(entity);
    }
    #endregion
  }
}
