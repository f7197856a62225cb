/*
 * Backs terminal screens with four operations: finding a pending terminal by serial number,
 * listing pending terminals by criteria, assigning a terminal from the pending list, and listing
 * registered terminals by criteria. Each method hands its argument unchanged to one injected
 * handler and returns that handler's IRequestResult. The serial-number lookup takes a plain
 * string, and assignment yields only a bool, so any detail about what was assigned must come from
 * a later list call. The handlers are the only state.
 */
using System.Collections.Generic;
using Bralavia.Business.Terminal.Interfaces.Controllers;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Core.Interfaces.Filters;
using Bralavia.Core.UseCases.Interfaces;

namespace Bralavia.Business.Terminal.Adapters.Controllers
{
    public class TerminalUIController : ITerminalUIController
    {
        private readonly IInteractorRequestHandler<string, GetTerminalPendingOutDto> _getTerminalPendingBySerialNumber;
        private readonly IInteractorRequestHandler<ICriteria<IFilter, IOption>, IEnumerable<GetTerminalPendingOutDto>> _getTerminalPendingList;
        private readonly IInteractorRequestHandler<AssignTerminalFromPendingInDto, bool> _assignTerminalFromPending;
        private readonly IInteractorRequestHandler<ICriteria<IFilter, IOption>, GetTerminalListOutDto> _getTerminalList;

        /// <summary>
        /// The constructor takes the list handler before the assign handler, which differs from the
        /// field order. Assignments go by name, so the two orders need not match.
        /// </summary>
        public TerminalUIController(
            IInteractorRequestHandler<string, GetTerminalPendingOutDto> getTerminalPendingBySerialNumber,
            IInteractorRequestHandler<ICriteria<IFilter, IOption>, IEnumerable<GetTerminalPendingOutDto>> getTerminalPendingList,
            IInteractorRequestHandler<ICriteria<IFilter, IOption>, GetTerminalListOutDto> getTerminalList,
            IInteractorRequestHandler<AssignTerminalFromPendingInDto, bool> assignTerminalFromPending)
        {
            _getTerminalPendingBySerialNumber = getTerminalPendingBySerialNumber;
            _getTerminalPendingList = getTerminalPendingList;
            _getTerminalList = getTerminalList;
            _assignTerminalFromPending = assignTerminalFromPending;
        }

        public IRequestResult<GetTerminalPendingOutDto> GetTerminalPendingBySerialNumber(string serialNumber)
        {
            return _getTerminalPendingBySerialNumber.Handle(serialNumber);
        }

        public IRequestResult<IEnumerable<GetTerminalPendingOutDto>> GetTerminalPendingList(
            ICriteria<IFilter, IOption> terminalPendingCriteria)
        {
            return _getTerminalPendingList.Handle(terminalPendingCriteria);
        }

        /// <summary>
        /// The bool is produced by the assign handler. This method adds no meaning to true or false
        /// beyond passing it on.
        /// </summary>
        public IRequestResult<bool> AssignTerminalFromPending(AssignTerminalFromPendingInDto assignTerminalFromPendingInDto)
        {
            return _assignTerminalFromPending.Handle(assignTerminalFromPendingInDto);
        }

        /// <summary>
        /// This takes the same criteria-based list handler type as
        /// TerminalController.GetTerminalList.
        /// </summary>
        public IRequestResult<GetTerminalListOutDto> GetTerminalList(ICriteria<IFilter, IOption> criteria)
        {
            return _getTerminalList.Handle(criteria);
        }
    }
}
