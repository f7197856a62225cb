using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Core.UseCases.Interfaces;

namespace Bralavia.Business.Terminal.Interfaces.Controllers
{
    /// <summary>
    /// Public API: reserve a terminal, read its current play session, read it by id.
    /// </summary>
    public interface ITerminalPublicAPIController
    {
        IRequestResult<ReserveTerminalOutDto> ReserveTerminal(ReserveTerminalInDto reserveTerminalInDto);

        IRequestResult<GetCurrentPlaySessionOutDto> GetCurrentPlaySession(GetCurrentPlaySessionInDto currentPlaySessionInDto);

        IRequestResult<GetTerminalByIdOutDto> GetTerminalById(GetTerminalByIdInDto getTerminalByIdInDto);
    }
}
