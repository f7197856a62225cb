/*
 * Mirrors the terminal API calls of ITerminalController for another site: each method takes a
 * WebRequestInDto in place of criteria or a typed request, and answers with the same result type
 * as its local counterpart.
 */
using Bralavia.Business.Common.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Core.UseCases.Interfaces;

namespace Bralavia.Business.Terminal.Interfaces.Controllers
{
    /// <summary>
    /// The terminal API of another site: each call carries its request in a WebRequestInDto.
    /// </summary>
    public interface IMultiSiteTerminalAPIController
    {
        IRequestResult<GetTerminalOutDto> GetTerminalById(WebRequestInDto data);

        IRequestResult<GetTerminalListOutDto> GetTerminalList(WebRequestInDto data);

        IRequestResult<InsertTerminalOutDto> InsertTerminal(WebRequestInDto data);

        /// <summary>
        /// Its local counterpart takes an UpdateRequestExternalIdTerminalInDto, which finds the
        /// terminal by its external request id.
        /// </summary>
        IRequestResult<UpdateTerminalOutDto> UpdateTerminal(WebRequestInDto data);

        IRequestResult<ChangeTerminalOutDto> ChangeTerminal(WebRequestInDto data);

        IRequestResult<UpdateExternalRequestIdTerminalOutDto> UpdateExternalRequestIdTerminal(WebRequestInDto data);
    }
}
