/*
 * Routes terminal reads and writes to use-case handlers using typed inputs instead of raw web
 * requests. Reads by id and reads as a list both take an ICriteria<IFilter, IOption>. Insert,
 * update, change and external-request-id updates each take their own input DTO. Every method
 * passes its argument straight to one injected handler and returns that handler's IRequestResult,
 * so validation, persistence and error reporting all happen in the handlers. The handlers,
 * assigned once in the constructor, are the only state, and calls may come in any order.
 */
using Bralavia.Business.Terminal.Interfaces.Controllers;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Core.Interfaces.Filters;
using Bralavia.Core.UseCases.Interfaces;

namespace Bralavia.Business.Terminal.Adapters.Controllers
{
    public class TerminalController : ITerminalController
    {
        /// <summary>
        /// The by-id handler receives a full criteria rather than an id, so a caller must put the
        /// id into the criteria's filter. This handler has the same input type as the list handler
        /// below; only the output type tells them apart.
        /// </summary>
        private readonly IInteractorRequestHandler<ICriteria<IFilter, IOption>, GetTerminalOutDto> _getTerminalById;
        private readonly IInteractorRequestHandler<ICriteria<IFilter, IOption>, GetTerminalListOutDto> _getTerminalList;
        private readonly IInteractorRequestHandler<InsertTerminalInDto, InsertTerminalOutDto> _insertTerminal;
        /// <summary>
        /// The update handler takes UpdateRequestExternalIdTerminalInDto as input but returns
        /// UpdateTerminalOutDto. That input type is distinct from the
        /// UpdateExternalRequestIdTerminalInDto used by the handler two fields below.
        /// </summary>
        private readonly IInteractorRequestHandler<UpdateRequestExternalIdTerminalInDto, UpdateTerminalOutDto> _updateTerminal;
        private readonly IInteractorRequestHandler<ChangeTerminalInDto, ChangeTerminalOutDto> _changeTerminal;
        private readonly IInteractorRequestHandler<UpdateExternalRequestIdTerminalInDto, UpdateExternalRequestIdTerminalOutDto> _updateExternalRequestIdTerminal;

        /// <summary>
        /// Injection binds by type, so reordering parameters does not change behaviour.
        /// </summary>
        public TerminalController(
            IInteractorRequestHandler<ICriteria<IFilter, IOption>, GetTerminalOutDto> getTerminalById,
            IInteractorRequestHandler<ICriteria<IFilter, IOption>, GetTerminalListOutDto> getTerminalList,
            IInteractorRequestHandler<InsertTerminalInDto, InsertTerminalOutDto> insertTerminal,
            IInteractorRequestHandler<UpdateRequestExternalIdTerminalInDto, UpdateTerminalOutDto> updateTerminal,
            IInteractorRequestHandler<ChangeTerminalInDto, ChangeTerminalOutDto> changeTerminal,
            IInteractorRequestHandler<UpdateExternalRequestIdTerminalInDto, UpdateExternalRequestIdTerminalOutDto> updateExternalRequestIdTerminal)
        {
            _getTerminalById = getTerminalById;
            _getTerminalList = getTerminalList;
            _insertTerminal = insertTerminal;
            _updateTerminal = updateTerminal;
            _changeTerminal = changeTerminal;
            _updateExternalRequestIdTerminal = updateExternalRequestIdTerminal;
        }

        public IRequestResult<GetTerminalOutDto> GetTerminalById(ICriteria<IFilter, IOption> criteria)
        {
            return _getTerminalById.Handle(criteria);
        }

        public IRequestResult<GetTerminalListOutDto> GetTerminalList(ICriteria<IFilter, IOption> criteria)
        {
            return _getTerminalList.Handle(criteria);
        }

        public IRequestResult<InsertTerminalOutDto> InsertTerminal(InsertTerminalInDto terminal)
        {
            return _insertTerminal.Handle(terminal);
        }

        public IRequestResult<UpdateTerminalOutDto> UpdateTerminal(UpdateRequestExternalIdTerminalInDto terminal)
        {
            return _updateTerminal.Handle(terminal);
        }

        public IRequestResult<UpdateExternalRequestIdTerminalOutDto> UpdateExternalRequestIdTerminal(UpdateExternalRequestIdTerminalInDto terminal)
        {
            return _updateExternalRequestIdTerminal.Handle(terminal);
        }

        /// <summary>
        /// ChangeTerminal has its own input and output pair and does not go through the update
        /// handlers.
        /// </summary>
        public IRequestResult<ChangeTerminalOutDto> ChangeTerminal(ChangeTerminalInDto terminal)
        {
            return _changeTerminal.Handle(terminal);
        }
    }
}
