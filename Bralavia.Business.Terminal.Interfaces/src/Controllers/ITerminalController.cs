/*
 * Declares the local terminal API. Reads take generic criteria and writes take typed request DTOs.
 * Every call answers with an IRequestResult, and the write out DTOs have no fields, so success or
 * failure shows only in the result's status and messages.
 */
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Core.Interfaces.Filters;
using Bralavia.Core.UseCases.Interfaces;

namespace Bralavia.Business.Terminal.Interfaces.Controllers
{
    /// <summary>
    /// Terminal API: read by id, list, insert, update, change configuration and external request
    /// id update.
    /// </summary>
    public interface ITerminalController
    {
        IRequestResult<GetTerminalOutDto> GetTerminalById(ICriteria<IFilter, IOption> criteria);

        IRequestResult<GetTerminalListOutDto> GetTerminalList(ICriteria<IFilter, IOption> criteria);

        IRequestResult<InsertTerminalOutDto> InsertTerminal(InsertTerminalInDto terminal);

        /// <summary>
        /// Finds the terminal by ExternalRequestId, while UpdateExternalRequestIdTerminal names it
        /// by numeric Id so that this key can be replaced.
        /// </summary>
        IRequestResult<UpdateTerminalOutDto> UpdateTerminal(UpdateRequestExternalIdTerminalInDto terminal);

        IRequestResult<UpdateExternalRequestIdTerminalOutDto> UpdateExternalRequestIdTerminal(UpdateExternalRequestIdTerminalInDto terminal);

        IRequestResult<ChangeTerminalOutDto> ChangeTerminal(ChangeTerminalInDto terminal);
    }
}
