/*
 * Validator for terminal updates that declares no rules of its own and relies wholly on the
 * inherited terminal validations.
 */
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Business.Common.UseCases.Interfaces;

namespace Bralavia.Business.Terminals.UseCases.Validators
{
    /// <summary>
    /// The generic argument is the update request external id DTO, so that is the input type it
    /// takes through the interface.
    /// </summary>
    public class UpdateTerminalValidations : TerminalValidations, IValidations<UpdateRequestExternalIdTerminalInDto>
    {
        public UpdateTerminalValidations(ITerminalRepository TerminalRepository, IGeneralParamServices generalParamServices, ITerminalCommonServices TerminalCommonServices) : base(TerminalRepository, generalParamServices, TerminalCommonServices)
        {

        }
    }
}
