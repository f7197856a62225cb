/*
 * Fetches a single terminal using criteria supplied by the caller. Handle first runs the id rules
 * against the criteria's filter. It then passes the whole criteria to the terminal repository and
 * maps a found record to the out DTO. Results go into the request result builder: a value with a
 * retrieved-ok message, 204 when nothing matches, 400 listing each failed rule, or 500 for any
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Bralavia.Business.Common.UseCases.Mappers;
using Bralavia.Business.Terminal.UseCases.Mappers;
using Bralavia.Business.Terminal.UseCases.Validators;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Business.Terminal.UseCases.Interfaces;
using Bralavia.Core.ExtensionMethods;
using Bralavia.Core.Infrastructure.Exceptions;
using Bralavia.Core.Interfaces.Filters;
using Bralavia.Core.UseCases.Builders;
using Bralavia.Core.UseCases.Interfaces;
using Bralavia.Business.Terminal.Filters.Filters;

namespace Bralavia.Business.Terminal.UseCases.Interactors
{
  public class GetTerminalByIdInteractor : IInteractorRequestHandler<ICriteria<IFilter, IOption>, GetTerminalOutDto>
  {
    #region Privates

    /// <summary>
    /// The terminal repository
    /// </summary>
    private readonly ITerminalRepository _terminalRepository;

    /// <summary>
    /// The interactor rules
    /// </summary>
    private readonly IRules<TerminalByIdFilter> _getTerminalRules;

    /// <summary>
    /// Result Builder
    /// </summary>
    private readonly IRequestResultBuilder<GetTerminalOutDto> _builder;

    /// <summary>
    /// Profile mapper for DB to API communications
    /// </summary>
    private readonly Mapper<TerminalRepositoryDto, GetTerminalOutDto> _domainToOutDtoMapper;

    #endregion
    #region Constructors


    /// <summary>
    /// Constructor with Dependencies injected
    /// </summary>
    /// <param name="terminalRepository"></param>
    public GetTerminalByIdInteractor(ITerminalRepository terminalRepository, IRules<TerminalByIdFilter> getTerminalRules)
    {
      _builder = new RequestResultBuilder<GetTerminalOutDto>();
      // Null dependencies fail here at construction rather than later inside Handle, where the
      // catch would report them only as a 500.
      _terminalRepository = terminalRepository ?? throw new ArgumentNullException(nameof(terminalRepository));
      _getTerminalRules = getTerminalRules ?? throw new ArgumentNullException(nameof(getTerminalRules));
      _domainToOutDtoMapper = new Mapper<TerminalRepositoryDto, GetTerminalOutDto>(
          new TerminalOutDtoProfile());
    }

    #endregion
    #region Publics
    /// <summary>
    /// Handle request
    /// </summary>
    /// <param name="criteria"></param>
    /// <returns></returns>
    public IRequestResult<GetTerminalOutDto> Handle(ICriteria<IFilter, IOption> criteria)
    {
      try
      {
        // The filter is cast to TerminalByIdFilter; criteria carrying another filter type throws
        // InvalidCastException, and a null criteria throws too, both ending in the 500 branch.
        IEnumerable<ValidationResult> resultErrors = _getTerminalRules.Validate((TerminalByIdFilter)criteria.Filter);
        if (!resultErrors.Any())
        {
          // Validation saw only the filter, but the repository receives the full criteria, options
          // included.
          TerminalRepositoryDto terminal = _terminalRepository.GetTerminalById(criteria);
          if (terminal != null)
          {
            GetTerminalOutDto result = _domainToOutDtoMapper.Map(terminal);
            _builder.AddValue(result);
            _builder.AddMessage(WELVOLIA.Common.Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_DATA_RETRIEVED_OK"));
          }
          else
          {
            _builder.AddHttpStatusCode(HttpStatusCode.NoContent);
            // Not-found uses 204 No Content with DO_NOT_FOUND rather than an error status.
            _builder.AddMessageError(((int)TerminalActionResult.DO_NOT_FOUND).ToString(), "data was not retrieved");
          }
        }
        else
        {
          // Messages are added before the 400 status; each failed rule contributes one message
          // under the same code.
          resultErrors.ForEach(error => _builder.AddMessageError(((int)TerminalActionResult.COMMON_ERROR_400).ToString(), error.Message));
          _builder.AddHttpStatusCode(HttpStatusCode.BadRequest);
        }
      }
      catch (Exception)
      {
        // The exception is dropped; only a generic 500 message reaches the result.
        _builder.AddHttpStatusCode(HttpStatusCode.InternalServerError);
        _builder.AddMessageError(((int)TerminalActionResult.COMMON_ERROR_500).ToString(), WELVOLIA.Common.Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_UNEXPECTED_ERROR"));
      }
      return _builder.Create();
    }

    #endregion
  }
}
