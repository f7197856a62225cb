/*
 * Supplies one check for TerminalByIdFilter: ExternalRequestIdNotNullOrEmpty returns true only
 * when the filter's ExternalRequestId is neither null nor empty, using the IsNullOrEmpty
 * extension.
 */
using Bralavia.Business.Terminal.Filters.Filters;
using Bralavia.Core.ExtensionMethods;

namespace Bralavia.Business.Terminal.UseCases.Validators
{
  /// <summary>
  /// GetTerminalByIdValidations
  /// </summary>
  public class GetTerminalByIdValidations : IValidations<TerminalByIdFilter>
  {
    #region Functions

    public GetTerminalByIdValidations() { }

    public bool ExternalRequestIdNotNullOrEmpty(TerminalByIdFilter terminalByIdFilter)
    {
      return terminalByIdFilter.ExternalRequestId.IsNullOrEmpty() == false;
    }

    #endregion
  }
}
