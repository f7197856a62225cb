/*
 * Returns the terminals matching caller-supplied criteria. Handle reads the list from the terminal
 * repository and maps it in one call with the list mapper built in the constructor. It then adds
 * each mapped item to the request result builder as its own value. An empty list gives 204 with
 * DO_NOT_FOUND, and any exception gives a generic 500.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Bralavia.Business.Common.UseCases.Mappers;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Business.Terminal.UseCases.Mappers;
using Bralavia.Core.Interfaces.Filters;
using Bralavia.Core.UseCases.Builders;
using Bralavia.Core.UseCases.Interfaces;
using WELVOLIA.Common;

namespace Bralavia.Business.Terminal.UseCases.Interactors
{
  public class GetTerminalListInteractor : IInteractorRequestHandler<ICriteria<IFilter, IOption>, GetTerminalListOutDto>
  {
    #region Privates

    /// <summary>
    /// The terminal repository
    /// </summary>
    private readonly ITerminalRepository _terminalRepository;

    /// <summary>
    /// Result Builder
    /// </summary>
    private readonly IRequestResultBuilder<GetTerminalListOutDto> _builder;

    /// <summary>
    /// Profile mapper for DB to API communications
    /// </summary>
    private readonly Mapper<List<TerminalRepositoryDto>, List<GetTerminalListOutDto>> _domainToOutDtoMapper;

    #endregion
    #region Constructors

    /// <summary>
    /// Constructor with Dependencies injected
    /// </summary>
    /// <param name="terminalRepository"></param>
    public GetTerminalListInteractor(ITerminalRepository terminalRepository)
    {
      _builder = new RequestResultBuilder<GetTerminalListOutDto>();
      _terminalRepository = terminalRepository;
      _domainToOutDtoMapper = new Mapper<List<TerminalRepositoryDto>, List<GetTerminalListOutDto>>(
          new TerminalOutDtoProfile());
    }

    #endregion
    #region Publics
    /// <summary>
    /// Handle request
    /// </summary>
    /// <param name="criteria"></param>
    /// <returns></returns>
    public IRequestResult<GetTerminalListOutDto> Handle(ICriteria<IFilter, IOption> criteria)
    {
      try
      {
        // ToList materialises the repository result once, so the Any check and the mapping read
        // the same items; a null result makes ToList throw, which lands in the 500 branch.
        List<TerminalRepositoryDto> terminals = _terminalRepository.GetTerminalList(criteria).ToList();
        if (terminals.Any())
        {
          List<GetTerminalListOutDto> result = _domainToOutDtoMapper.Map(terminals);
          // Items are added one by one in list order, so three terminals produce three AddValue
          // calls.
          result.ForEach(t => _builder.AddValue(t));
          _builder.AddMessage(Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_DATA_RETRIEVED_OK"));
        }
        else
        {
          // An empty match gets 204 No Content rather than an error status.
          _builder.AddHttpStatusCode(HttpStatusCode.NoContent);
          _builder.AddMessageError(((int)TerminalActionResult.DO_NOT_FOUND).ToString(), "data was not retrieved");
        }
      }
      catch (Exception)
      {
        _builder.AddHttpStatusCode(HttpStatusCode.InternalServerError);
        _builder.AddMessageError(((int)TerminalActionResult.COMMON_ERROR_500).ToString(), Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_UNEXPECTED_ERROR"));
      }
      return _builder.Create();
    }

    #endregion
  }
}
