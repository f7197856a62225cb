using System.Collections.Generic;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Core.Interfaces.Filters;
using Bralavia.Core.UseCases.Interfaces;

namespace Bralavia.Business.Terminal.Interfaces.Controllers
{
    /// <summary>
    /// UI side: pending terminals (look up, list, assign to a registered terminal) and the
    /// terminal list.
    /// </summary>
    public interface ITerminalUIController
    {
        IRequestResult<GetTerminalPendingOutDto> GetTerminalPendingBySerialNumber(string serialNumber);

        IRequestResult<IEnumerable<GetTerminalPendingOutDto>> GetTerminalPendingList(ICriteria<IFilter, IOption> terminalPendingCriteria);

        IRequestResult<bool> AssignTerminalFromPending(AssignTerminalFromPendingInDto assignTerminalFromPendingInDto);

        IRequestResult<GetTerminalListOutDto> GetTerminalList(ICriteria<IFilter, IOption> criteria);
    }
}
