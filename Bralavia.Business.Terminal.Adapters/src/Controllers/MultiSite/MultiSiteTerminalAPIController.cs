/*
 * Exposes six multi-site terminal operations: reading one terminal, listing, inserting, updating,
 * changing, and updating the external request id. Each method passes the raw WebRequestInDto
 * unchanged to its own injected handler and returns that handler's IRequestResult as it is.
 * Nothing here parses or checks the request, so what each request must contain is decided entirely
 * by the handler behind it. The handlers are the only state, set once in the constructor, and the
 * methods do not depend on one another or on any call order.
 */
using Bralavia.Business.Common.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Controllers;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Core.UseCases.Interfaces;

namespace Bralavia.Business.Terminal.Adapters.Controllers.MultiSite
{
    public class MultiSiteTerminalAPIController : IMultiSiteTerminalAPIController
    {
        /// <summary>
        /// All six handlers take the same WebRequestInDto input and differ only in their output
        /// type, so assigning a constructor argument to the wrong field would not compile.
        /// </summary>
        private readonly IInteractorRequestHandler<WebRequestInDto, GetTerminalOutDto> _multiSiteGetTerminalById;
        private readonly IInteractorRequestHandler<WebRequestInDto, GetTerminalListOutDto> _multiSiteGetTerminalList;
        private readonly IInteractorRequestHandler<WebRequestInDto, InsertTerminalOutDto> _multiSiteInsertTerminal;
        private readonly IInteractorRequestHandler<WebRequestInDto, UpdateTerminalOutDto> _multiSiteUpdateTerminal;
        private readonly IInteractorRequestHandler<WebRequestInDto, ChangeTerminalOutDto> _multiSiteChangeTerminal;
        private readonly IInteractorRequestHandler<WebRequestInDto, UpdateExternalRequestIdTerminalOutDto> _multiSiteUpdateExternalRequestIdTerminal;

        public MultiSiteTerminalAPIController(
            IInteractorRequestHandler<WebRequestInDto, GetTerminalOutDto> multiSiteGetTerminalById,
            IInteractorRequestHandler<WebRequestInDto, GetTerminalListOutDto> multiSiteGetTerminalList,
            IInteractorRequestHandler<WebRequestInDto, InsertTerminalOutDto> multiSiteInsertTerminal,
            IInteractorRequestHandler<WebRequestInDto, UpdateTerminalOutDto> multiSiteUpdateTerminal,
            IInteractorRequestHandler<WebRequestInDto, ChangeTerminalOutDto> multiSiteChangeTerminal,
            IInteractorRequestHandler<WebRequestInDto, UpdateExternalRequestIdTerminalOutDto> multiSiteUpdateExternalRequestIdTerminal)
        {
            _multiSiteGetTerminalById = multiSiteGetTerminalById;
            _multiSiteGetTerminalList = multiSiteGetTerminalList;
            _multiSiteInsertTerminal = multiSiteInsertTerminal;
            _multiSiteUpdateTerminal = multiSiteUpdateTerminal;
            _multiSiteChangeTerminal = multiSiteChangeTerminal;
            _multiSiteUpdateExternalRequestIdTerminal = multiSiteUpdateExternalRequestIdTerminal;
        }


        /// <summary>
        /// The id is not read here. It stays inside the request, and the handler extracts it and
        /// decides what a missing or unknown id returns.
        /// </summary>
        public IRequestResult<GetTerminalOutDto> GetTerminalById(WebRequestInDto data)
        {
            return _multiSiteGetTerminalById.Handle(data);
        }

        public IRequestResult<GetTerminalListOutDto> GetTerminalList(WebRequestInDto data)
        {
            return _multiSiteGetTerminalList.Handle(data);
        }

        public IRequestResult<InsertTerminalOutDto> InsertTerminal(WebRequestInDto data)
        {
            return _multiSiteInsertTerminal.Handle(data);
        }

        public IRequestResult<UpdateTerminalOutDto> UpdateTerminal(WebRequestInDto data)
        {
            return _multiSiteUpdateTerminal.Handle(data);
        }

        public IRequestResult<ChangeTerminalOutDto> ChangeTerminal(WebRequestInDto data)
        {
            return _multiSiteChangeTerminal.Handle(data);
        }


        /// <summary>
        /// This is a separate handler from the general update above, even though the input type is
        /// the same. A request sent to the wrong method reaches a different handler.
        /// </summary>
        public IRequestResult<UpdateExternalRequestIdTerminalOutDto> UpdateExternalRequestIdTerminal(WebRequestInDto data)
        {
            return _multiSiteUpdateExternalRequestIdTerminal.Handle(data);
        }
    }
}
