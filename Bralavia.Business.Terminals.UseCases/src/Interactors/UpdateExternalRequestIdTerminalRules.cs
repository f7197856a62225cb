/*
 * Builds the rules for updating a terminal's external request id. The constructor casts the
 * injected validations to UpdateExternalRequestIdTerminalValidations and calls Configure, which
 * registers ValidateExternalRequestId with the message returned when it fails.
 */
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminals.UseCases.Interfaces;
using Bralavia.Business.Terminals.UseCases.Validators;

namespace Bralavia.Business.Terminals.UseCases.Interactors
{
  /// <summary>
  /// UpdateExternalRequestIdTerminalRules
  /// </summary>
  public class UpdateExternalRequestIdTerminalRules : Rules<UpdateExternalRequestIdTerminalInDto>
  {
    private readonly UpdateExternalRequestIdTerminalValidations _validations;
    /// <summary>
    /// Constructor 
    /// </summary>
    /// <param name="validations">Validations</param>
    public UpdateExternalRequestIdTerminalRules(IValidations<UpdateExternalRequestIdTerminalInDto> validations)
    {
      // Any other IValidations implementation makes this cast throw InvalidCastException during
      // construction.
      this._validations = (UpdateExternalRequestIdTerminalValidations)validations;
      this.Configure();

    }

    /// <inheritdoc cref="IRules{TDomainObject}.Configure" />
    public void Configure()
    {
      Validation.AddRule(this._validations.ValidateExternalRequestId,
        "The External Request Id must be informed");

    }
  }
}
