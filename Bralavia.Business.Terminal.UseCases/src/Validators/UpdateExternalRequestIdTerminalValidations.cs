/*
 * Ties the shared TerminalValidations base to update-external-request-id requests and adds no
 * checks here. Its constructor hands the terminal repository, general parameter services and
 * common terminal services to the base class.
 */
namespace Bralavia.Business.Terminal.UseCases.Validators
{
	using Bralavia.Business.Common.UseCases.Entities;
	using Bralavia.Business.Terminal.Interfaces.Dtos;
	using Bralavia.Business.Terminal.Interfaces.Interfaces;
	using Bralavia.Business.Common.UseCases.Interfaces;

	public class UpdateExternalRequestIdTerminalValidations : TerminalValidations, IValidations<UpdateExternalRequestIdTerminalInDto>
	{
		public UpdateExternalRequestIdTerminalValidations(ITerminalRepository terminalRepository, IGeneralParamServices generalParamServices, ITerminalCommonServices terminalCommonServices) : base(terminalRepository, generalParamServices, terminalCommonServices)
		{
		}
	}
}
