/*
 * Exposes the shared terminal checks from TerminalValidations under the IValidations contract for
 * ChangeTerminalInDto, passing the repository and both services straight to the base.
 * ChangeTerminalRules casts its injected validations back to this class.
 */
using Bralavia.Business.Common.UseCases.Interfaces;
using Bralavia.Business.Terminal.Filters;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Interfaces;

namespace Bralavia.Business.Terminal.UseCases.Validators
{
    public class ChangeTerminalValidations : TerminalValidations, IValidations<ChangeTerminalInDto>
    {
        public ChangeTerminalValidations(ITerminalRepository TerminalRepository, IGeneralParamServices generalParamServices, ITerminalCommonServices TerminalCommonServices) :
            base(TerminalRepository, generalParamServices, TerminalCommonServices)
        {

        }
    }
}
