/*
 * Looks up the current play session of a terminal identified by id, by name or by both. Handle
 * checks the input and asks the play-session repository whether the terminal exists. It then
 * fetches the session and maps it to the out DTO with the AutoMapper profile built in the
 * constructor. Each outcome goes into the request result builder: 400 for missing identifiers, 204
 * with a distinct code when the terminal or its session is missing, and 500 after logging an
 * exception.
 */
using System;
using System.Net;
using Bralavia.Business.Common.UseCases.Mappers;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Core.Adapters.Interfaces;
using Bralavia.Core.UseCases.Builders;
using Bralavia.Core.UseCases.Interfaces;
using Bralavia.Business.Terminal.UseCases.Mappers;

namespace Bralavia.Business.Terminal.UseCases.Interactors
{
  /// <summary>
  /// GetCurrentPlaySessionInteractor
  /// </summary>
  public class GetCurrentPlaySessionInteractor : IInteractorRequestHandler<GetCurrentPlaySessionInDto, GetCurrentPlaySessionOutDto>
  {
    private readonly IPlaySessionRepository _playSessionRepository;
    private readonly IRequestResultBuilder<GetCurrentPlaySessionOutDto> _builder;
    private readonly Mapper<CurrentPlaySessionRepositoryDto, GetCurrentPlaySessionOutDto> _domainToOutDtoMapper;
    private readonly ILogger _logger;

    /// <summary>
    /// Inject Dependencies
    /// </summary>
    /// <param name="playSessionRepository"></param>
    public GetCurrentPlaySessionInteractor(ILogger logger, IPlaySessionRepository playSessionRepository)
    {
      _logger = logger;
      _playSessionRepository = playSessionRepository;
      _builder = new RequestResultBuilder<GetCurrentPlaySessionOutDto>();
      _domainToOutDtoMapper = new Mapper<CurrentPlaySessionRepositoryDto, GetCurrentPlaySessionOutDto>(
          new GetCurrentPlaySessionOutDtoProfile());
    }

    /// <summary>
    /// GetCurrentPlaySessionInteractor Call
    /// </summary>
    /// <param name="criteria"></param>
    /// <returns></returns>
    public IRequestResult<GetCurrentPlaySessionOutDto> Handle(GetCurrentPlaySessionInDto criteria)
    {
      try
      {
        // Either identifier is enough: id 0 with name "T1" passes, while id 0 with a null or empty
        // name is rejected.
        if (criteria.TerminalId == 0 && string.IsNullOrEmpty(criteria.TerminalName))
        {
          _builder.AddHttpStatusCode(HttpStatusCode.BadRequest);
          _builder.AddMessageError(((int)TerminalActionResult.MISSING_MANDATORY_FIELDS).ToString(), "Missing mandatory fields");
        }
        else if (!_playSessionRepository.GetTerminalExists(criteria.TerminalId, criteria.TerminalName))
        {
          _builder.AddHttpStatusCode(HttpStatusCode.NoContent);
          _builder.AddMessageError(((int)TerminalActionResult.TERMINAL_DONT_EXIST).ToString(), "The terminal doesn't exist");
        }
        else
        {
          // A null session is not an error; it is reported as 204 with ACTIVITY_DONT_EXIST below.
          CurrentPlaySessionRepositoryDto currentPlaySessionRepositoryDto = _playSessionRepository.GetCurrentPlaySession(criteria.TerminalId, criteria.TerminalName);
          if (currentPlaySessionRepositoryDto != null)
          {
            var result = _domainToOutDtoMapper.Map(currentPlaySessionRepositoryDto);
            // No status code is set on this path; only the mapped value is added.
            _builder.AddValue(result);
          }
          else
          {
            _builder.AddHttpStatusCode(HttpStatusCode.NoContent);
            _builder.AddMessageError(((int)TerminalActionResult.ACTIVITY_DONT_EXIST).ToString(), "The terminal doesn’t have activity");
          }
        }
      }
      catch (Exception e)
      {
        // Any failure, including a null criteria, is logged and ends here as a 500.
        _logger.Exception(e);
        _builder.AddHttpStatusCode(HttpStatusCode.InternalServerError);
        _builder.AddMessageError(((int)TerminalActionResult.TERMINAL_EXECUTION_EXCEPTION).ToString(), "There was an error getting the information");
      }
      return _builder.Create();
    }
  }
}
