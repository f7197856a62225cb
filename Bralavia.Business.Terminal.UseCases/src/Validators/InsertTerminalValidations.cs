/*
 * Adds a contract-type check for insert requests to the shared terminal validations; the valid
 * types come from the common terminal services held by the base class.
 */
namespace Bralavia.Business.Terminal.UseCases.Validators 
{
	using Bralavia.Business.Common.UseCases.Entities;
	using Bralavia.Business.Terminal.Interfaces.Dtos;
	using Bralavia.Business.Terminal.Interfaces.Interfaces;
	using Bralavia.Business.Common.UseCases.Interfaces;

	public class InsertTerminalValidations : TerminalValidations, IValidations<InsertTerminalInDto>
	{
		public InsertTerminalValidations(ITerminalRepository terminalRepository, IGeneralParamServices generalParamServices, ITerminalCommonServices terminalCommonServices) : base(terminalRepository, generalParamServices, terminalCommonServices)
		{
		}

        public bool ValidateContractType(InsertTerminalInDto terminal)
        {
            var contractTypes = _terminalCommonServices.GetContractTypes();

            // A null request or a ContractType of 0 passes. Any other value must be a key of the
            // contract-type dictionary: for example, 3 passes only if GetContractTypes returned
            // key 3.
            return terminal == null || terminal.ContractType == 0 || contractTypes.ContainsKey(terminal.ContractType);
        }
    }
}
