/*
 * Exposes three terminal operations: reserving a terminal, fetching the current play session, and
 * fetching a terminal by id. Each takes its own input DTO and is passed straight to a dedicated
 * injected handler, whose IRequestResult is returned unchanged. No checks or state exist here
 * beyond the three handlers set in the constructor.
 */
using Bralavia.Business.Terminal.Interfaces.Controllers;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Core.UseCases.Interfaces;

namespace Bralavia.Business.Terminal.Adapters.Controllers
{
    public class TerminalPublicAPIController : ITerminalPublicAPIController
    {
        private readonly IInteractorRequestHandler<ReserveTerminalInDto, ReserveTerminalOutDto> _reserveTerminal;
        private readonly IInteractorRequestHandler<GetCurrentPlaySessionInDto, GetCurrentPlaySessionOutDto> _getCurrentPlaySession;
        /// <summary>
        /// This by-id lookup uses its own GetTerminalByIdInDto and GetTerminalByIdOutDto pair. It
        /// is independent of the criteria-based GetTerminalById in TerminalController, so changing
        /// one does not affect the other.
        /// </summary>
        private readonly IInteractorRequestHandler<GetTerminalByIdInDto, GetTerminalByIdOutDto> _getTerminalById;

        public TerminalPublicAPIController(
            IInteractorRequestHandler<ReserveTerminalInDto, ReserveTerminalOutDto> reserveTerminal,
            IInteractorRequestHandler<GetCurrentPlaySessionInDto, GetCurrentPlaySessionOutDto> getCurrentPlaySession,
            IInteractorRequestHandler<GetTerminalByIdInDto, GetTerminalByIdOutDto> getTerminalById
            )
        {
            _reserveTerminal = reserveTerminal;
            _getCurrentPlaySession = getCurrentPlaySession;
            _getTerminalById = getTerminalById;
        }

        /// <summary>
        /// Whatever reserving means, including failure, is handled entirely by the reserve handler
        /// and reported through its result.
        /// </summary>
        public IRequestResult<ReserveTerminalOutDto> ReserveTerminal(ReserveTerminalInDto reserveTerminalInDto)
        {
            return _reserveTerminal.Handle(reserveTerminalInDto);
        }

        public IRequestResult<GetCurrentPlaySessionOutDto> GetCurrentPlaySession(GetCurrentPlaySessionInDto currentPlaySessionInDto)
        {
            return _getCurrentPlaySession.Handle(currentPlaySessionInDto);
        }

        public IRequestResult<GetTerminalByIdOutDto> GetTerminalById(GetTerminalByIdInDto getTerminalByIdInDto)
        {
            return _getTerminalById.Handle(getTerminalByIdInDto);
        }
    }
}
