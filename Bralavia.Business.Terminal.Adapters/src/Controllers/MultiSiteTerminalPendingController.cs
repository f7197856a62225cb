/*
 * Serves pending-terminal lookups for multi-site requests, one fetching a single entry and one
 * fetching a sequence. Both methods forward the untouched WebRequestInDto to their own injected
 * handler and return its result, with no checks or state beyond the two handlers.
 */
using System.Collections.Generic;
using Bralavia.Business.Common.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Controllers;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Core.UseCases.Interfaces;

namespace Bralavia.Business.Terminal.Adapters.Controllers
{
    public class MultiSiteTerminalPendingController : IMultiSiteTerminalUIController
    {
        private readonly IInteractorRequestHandler<WebRequestInDto, GetTerminalPendingOutDto> _multiSiteGetTerminalPendingBySerialNumber;
        private readonly IInteractorRequestHandler<WebRequestInDto, IEnumerable<GetTerminalPendingOutDto>> _multiSiteGetTerminalPendingList;

        public MultiSiteTerminalPendingController(
            IInteractorRequestHandler<WebRequestInDto, GetTerminalPendingOutDto> multiSiteGetTerminalPendingBySerialNumber,
            IInteractorRequestHandler<WebRequestInDto, IEnumerable<GetTerminalPendingOutDto>> multiSiteGetTerminalPendingList)
        {
            _multiSiteGetTerminalPendingBySerialNumber = multiSiteGetTerminalPendingBySerialNumber;
            _multiSiteGetTerminalPendingList = multiSiteGetTerminalPendingList;
        }

        /// <summary>
        /// The serial number is not taken from the request here. It travels inside the
        /// WebRequestInDto for the handler to read, so the request format is defined by that
        /// handler.
        /// </summary>
        public IRequestResult<GetTerminalPendingOutDto> GetTerminalPendingBySerialNumber(WebRequestInDto data)
        {
            return _multiSiteGetTerminalPendingBySerialNumber.Handle(data);
        }

        public IRequestResult<IEnumerable<GetTerminalPendingOutDto>> GetTerminalPendingList(WebRequestInDto data)
        {
            // The list handler returns a bare IEnumerable rather than a list DTO, so callers get
            // the sequence inside IRequestResult directly.
            return _multiSiteGetTerminalPendingList.Handle(data);
        }
    }
}
