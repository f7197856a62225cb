/*
 * Declares validations for UpdateRequestExternalIdTerminalInDto on the shared TerminalValidations
 * base and adds no checks of its own. Its constructor passes its three services straight to the
 * base class.
 */
namespace Bralavia.Business.Terminal.UseCases.Validators 
{
	using Bralavia.Business.Common.UseCases.Entities;
	using Bralavia.Business.Terminal.Interfaces.Dtos;
	using Bralavia.Business.Terminal.Interfaces.Interfaces;
	using Bralavia.Business.Common.UseCases.Interfaces;

	public class UpdateTerminalValidations : TerminalValidations, IValidations<UpdateRequestExternalIdTerminalInDto>
	{
		public UpdateTerminalValidations(ITerminalRepository TerminalRepository, IGeneralParamServices generalParamServices, ITerminalCommonServices TerminalCommonServices) : base(TerminalRepository, generalParamServices, TerminalCommonServices)
		{
		}
	}
}
