/*
 * Returns the terminals that match a caller-supplied criteria. Handle queries the repository, maps
 * the rows to output DTOs, and adds each one to a result builder that is created once in the
 * constructor and kept for the instance's lifetime. An empty query gives 204 with an error entry,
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
  /// Interactor to get a list of terminals according to the criteria
  /// </summary>
  public class GetTerminalListInteractor : IInteractorRequestHandler<ICriteria<IFilter, IOption>, GetTerminalListOutDto>
  {
    private readonly ITerminalRepository _terminalRepository;
    private readonly IRequestResultBuilder<GetTerminalListOutDto> _builder;
    private readonly Mapper<List<TerminalRepositoryDto>, List<GetTerminalListOutDto>> _domainToOutDtoMapper;

    public GetTerminalListInteractor(ITerminalRepository terminalRepository)
    {
      this._builder = new RequestResultBuilder<GetTerminalListOutDto>();
      this._terminalRepository = terminalRepository;
      this._domainToOutDtoMapper = new Mapper<List<TerminalRepositoryDto>, List<GetTerminalListOutDto>>(new TerminalOutDtoProfile());
    }

    /// <inheritdoc cref="IInteractorRequestHandler{TRequest,TResponse}.Handle(TRequest)" />
    public IRequestResult<GetTerminalListOutDto> Handle(ICriteria<IFilter, IOption> criteria)
    {
      try
      {
        // ToList materialises the query once, so Any and the mapper both work on the same
        // in-memory rows.
        var listTerminalRepository = this._terminalRepository.GetTerminalList(criteria).ToList();
        if (listTerminalRepository.Any())
        {
          // Each mapped item is added through its own AddValue call. No status code is set on this
          // path, so the result keeps the builder's default.
          this._domainToOutDtoMapper.Map(listTerminalRepository).ForEach(t => _builder.AddValue(t));
          this._builder.AddMessage("data was retrieved sucessfully");
        }
        else
        {
          // No rows is reported as 204 together with an error entry keyed "204", not as a failure
          // status.
          this._builder.AddHttpStatusCode(HttpStatusCode.NoContent);
          this._builder.AddMessageError(((int)HttpStatusCode.NoContent).ToString(), "data was not retrieved");
        }
      }
      catch (Exception)
      {
        this._builder.AddHttpStatusCode(HttpStatusCode.InternalServerError);
        this._builder.AddMessageError(((int)HttpStatusCode.InternalServerError).ToString(), "Unexpected error");
      }

      return this._builder.Create();
    }
  }
}
