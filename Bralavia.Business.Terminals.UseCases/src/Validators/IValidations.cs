namespace Bralavia.Business.Terminals.UseCases.Validators
{
    /// <summary>
    /// Marks the validations class that a rule set for T is built from.
    /// </summary>
    public interface IValidations<T>
    {
    }
}
