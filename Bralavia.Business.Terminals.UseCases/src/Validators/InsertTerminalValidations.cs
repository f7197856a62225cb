/*
 * Checks a terminal insert request against configured data. The denomination must appear in the
 * single or multi denomination lists read from general parameters, and the contract type must be a
 * key of the contract types map. Each check passes when the request or field is null, and the
 * contract check also passes for 0.
 */
using System.Collections.Generic;
using Bralavia.Business.Terminals.Domain.Entities;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Business.Common.UseCases.Interfaces;

namespace Bralavia.Business.Terminals.UseCases.Validators
{
    public class InsertTerminalValidations : TerminalValidations, IValidations<InsertTerminalInDto>
    {
        public InsertTerminalValidations(ITerminalRepository terminalRepository, IGeneralParamServices generalParamServices, ITerminalCommonServices terminalCommonServices) : base(terminalRepository, generalParamServices, terminalCommonServices)
        {

        }

        public bool ValidateDenomination(InsertTerminalInDto terminal)
        {
            bool hasValidDenomination = true;
            List<string> availableDenominations = new List<string>();

            // Both lists are read on every call. A missing parameter yields an empty string, which
            // Split turns into one empty entry.
            string SingleDenominations = _generalParamServices.GetString("EGM", "SingleDenominations", "");
            string MultiDenominations = _generalParamServices.GetString("EGM", "MultiDenominations", "");
            availableDenominations.AddRange(SingleDenominations.Split(';'));
            availableDenominations.AddRange(MultiDenominations.Split(';'));

            // Matching is exact and case-sensitive with no trimming, so with a list of "1;5" the
            // denomination "5" passes and " 5" fails.
            if (terminal != null &&
                terminal.Denomination != null)
            {
                hasValidDenomination = availableDenominations.Contains((terminal.Denomination));
            }

            return hasValidDenomination;
        }

        public bool ValidateContractType(InsertTerminalInDto terminal)
        {
            Dictionary<int, string> contracts = _terminalCommonServices.GetContractTypes();

            return terminal == null ||
                   terminal.ContractType == 0 ||
                   contracts.ContainsKey(terminal.ContractType);
        }
    }
}
