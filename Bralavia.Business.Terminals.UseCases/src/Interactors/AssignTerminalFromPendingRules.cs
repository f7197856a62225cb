/*
 * Builds the validation rules for assigning a pending terminal. The constructor casts the injected
 * validations to AssignTerminalFromPendingValidations and calls Configure, which registers a
 * serial-number check and an external-id check, each with its error message.
 */
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminals.UseCases.Interfaces;
using Bralavia.Business.Terminals.UseCases.Validators;

namespace Bralavia.Business.Terminals.UseCases.Interactors
{
  /// <summary>
  /// AssignTerminalFromPendingRule
  /// </summary>
  public class AssignTerminalFromPendingRules : Rules<AssignTerminalFromPendingInDto>
  {
    private readonly AssignTerminalFromPendingValidations _validations;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="validations">Validations</param>
    public AssignTerminalFromPendingRules(IValidations<AssignTerminalFromPendingInDto> validations)
    {
      // The cast throws InvalidCastException if any other IValidations implementation is injected.
      this._validations = (AssignTerminalFromPendingValidations)validations;
      this.Configure();
    }

    /// <inheritdoc cref="IRules{TDomainObject}.Configure" />
    public void Configure()
    {
      Validation.AddRule(this._validations.ValidateSerialNumber, "Serial Number must be informed")
        .AddRule(this._validations.ValidateExternalId, "External Id must be informed");
    }
  }
}
