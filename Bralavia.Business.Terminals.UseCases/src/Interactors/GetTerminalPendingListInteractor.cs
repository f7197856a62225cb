/*
 * Returns the pending terminals that match a criteria. Handle creates a fresh result builder on
 * each call, so no values or messages carry over between requests. The repository's sequence is
 * mapped as a whole and stored as a single value. An empty sequence gives 204 with an error entry,
 * and any exception gives 500.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Bralavia.Business.Common.UseCases.Mappers;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Business.Terminals.UseCases.Mappers;
using Bralavia.Core.Interfaces.Filters;
using Bralavia.Core.UseCases.Builders;
using Bralavia.Core.UseCases.Interfaces;

namespace Bralavia.Business.Terminals.UseCases.Interactors
{
  /// <summary>
  /// Interactor to get a list of pending terminals according to the criteria
  /// </summary>
  public class GetTerminalPendingListInteractor : IInteractorRequestHandler<ICriteria<IFilter, IOption>, IEnumerable<GetTerminalPendingOutDto>>
  {
    private readonly ITerminalPendingRepository _terminalPendingRepository;
    private readonly Mapper<IEnumerable<TerminalPendingRepositoryDto>, IEnumerable<GetTerminalPendingOutDto>> _domainToOutDtoMapper;
    public GetTerminalPendingListInteractor(ITerminalPendingRepository terminalPendingRepository)
    {
      this._terminalPendingRepository = terminalPendingRepository;
      this._domainToOutDtoMapper = new Mapper<IEnumerable<TerminalPendingRepositoryDto>, IEnumerable<GetTerminalPendingOutDto>>(new TerminalPendingOutDtoProfile());
    }

    /// <inheritdoc cref="IInteractorRequestHandler{TRequest,TResponse}.Handle(TRequest)" />
    public IRequestResult<IEnumerable<GetTerminalPendingOutDto>> Handle(ICriteria<IFilter, IOption> data)
    {
      // The builder is local to this call, which is why the try and the catch each return their
      // own Create result.
      var builder = new RequestResultBuilder<IEnumerable<GetTerminalPendingOutDto>>();
      try
      {
        IEnumerable<TerminalPendingRepositoryDto> listTerminalPendingRepository = this._terminalPendingRepository.GetTerminalPendingList(data);
        if (listTerminalPendingRepository.Any())
        {
          // The mapper converts the whole sequence in one call, and the result is stored as one
          // value rather than item by item.
          IEnumerable<GetTerminalPendingOutDto> terminalPendingList = this._domainToOutDtoMapper.Map(listTerminalPendingRepository);
          builder.AddValue(terminalPendingList);
          builder.AddMessage("data was retrieved sucessfully");
        }
        else
        {
          // No rows is not an error status here: the result is 204 with a "data was not retrieved"
          // entry.
          builder.AddHttpStatusCode(HttpStatusCode.NoContent);
          builder.AddMessageError(((int)HttpStatusCode.NoContent).ToString(), "data was not retrieved");
        }

        return builder.Create();
      }
      catch (Exception)
      {
        builder.AddHttpStatusCode(HttpStatusCode.InternalServerError);
        builder.AddMessageError(((int)HttpStatusCode.InternalServerError).ToString(), "Unexpected error");

        return builder.Create();
      }
    }
  }
}
