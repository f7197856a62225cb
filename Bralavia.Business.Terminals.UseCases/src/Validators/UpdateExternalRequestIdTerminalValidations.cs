/*
 * Validator for external request id updates on terminals. It adds no checks of its own, so every
 * rule comes from the inherited terminal validations, built from the same repository and service
 * dependencies.
 */
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Business.Terminals.UseCases.Validators;
using Bralavia.Business.Common.UseCases.Interfaces;

namespace Bralavia.Business.Terminals.UseCases.Validators
{
    public class UpdateExternalRequestIdTerminalValidations : TerminalValidations, IValidations<UpdateExternalRequestIdTerminalInDto>
    {
        public UpdateExternalRequestIdTerminalValidations(ITerminalRepository terminalRepository, IGeneralParamServices generalParamServices, ITerminalCommonServices terminalCommonServices) : base(terminalRepository, generalParamServices, terminalCommonServices)
        {

        }
    }
}
