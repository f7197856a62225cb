using System.Collections.Generic;
using Bralavia.Business.Common.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Core.UseCases.Interfaces;

namespace Bralavia.Business.Terminal.Interfaces.Controllers
{
    /// <summary>
    /// The pending-terminal UI calls of another site: each call carries its request in a
    /// WebRequestInDto.
    /// </summary>
    public interface IMultiSiteTerminalUIController
    {
        IRequestResult<GetTerminalPendingOutDto> GetTerminalPendingBySerialNumber(WebRequestInDto data);

        IRequestResult<IEnumerable<GetTerminalPendingOutDto>> GetTerminalPendingList(WebRequestInDto data);
    }
}
