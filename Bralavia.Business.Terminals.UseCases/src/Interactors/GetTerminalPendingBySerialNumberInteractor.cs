/*
 * Looks up one pending terminal by its serial number. Handle first runs the injected string rules
 * on the serial. If none fail, it fetches the row from the pending repository, maps it to
 * GetTerminalPendingOutDto, and adds it to the builder. Validation failures give 400, a missing
 * row gives 204, and any exception gives 500. The builder is a field created in the constructor,
 * so every call on one instance shares it.
 */
using System;
using System.Linq;
using System.Net;
using Bralavia.Business.Common.UseCases.Mappers;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Business.Terminals.UseCases.Interfaces;
using Bralavia.Business.Terminals.UseCases.Mappers;
using Bralavia.Core.ExtensionMethods;
using Bralavia.Core.UseCases.Builders;
using Bralavia.Core.UseCases.Interfaces;

namespace Bralavia.Business.Terminals.UseCases.Interactors
{
  public class GetTerminalPendingBySerialNumberInteractor : IInteractorRequestHandler<string, GetTerminalPendingOutDto>
  {
    private readonly RequestResultBuilder<GetTerminalPendingOutDto> _builder;
    private readonly ITerminalPendingRepository _terminalPendingRepository;
    private readonly Mapper<TerminalPendingRepositoryDto, GetTerminalPendingOutDto> _domainToOutDtoMapper;
    private readonly IRules<string> _getPendingTerminalRules;

    public GetTerminalPendingBySerialNumberInteractor(ITerminalPendingRepository terminalPendingRepository, IRules<string> getPendingTerminalRules)
    {
      this._builder = new RequestResultBuilder<GetTerminalPendingOutDto>();
      this._terminalPendingRepository = terminalPendingRepository;
      // Only the rules are null-checked here; a null rules object stops construction with
      // ArgumentNullException.
      this._getPendingTerminalRules = getPendingTerminalRules ?? throw new ArgumentNullException(nameof(getPendingTerminalRules));
      this._domainToOutDtoMapper = new Mapper<TerminalPendingRepositoryDto, GetTerminalPendingOutDto>(new TerminalPendingOutDtoProfile());
    }

    public IRequestResult<GetTerminalPendingOutDto> Handle(string data)
    {
      try
      {
        var validatorResults = this._getPendingTerminalRules.Validate(data);
        if (!validatorResults.Any())
        {
          var terminalPendingDto = this._terminalPendingRepository.GetTerminalPendingBySerialNumber(data);
          // A null row is the not-found case, answered with 204 plus an error message rather than
          // an exception.
          if (terminalPendingDto is not null)
          {
            GetTerminalPendingOutDto getTerminalPending = this._domainToOutDtoMapper.Map(terminalPendingDto);

            _builder.AddValue(getTerminalPending);
            this._builder.AddMessage("data was retrieved sucessfully");
          }
          else
          {
            _builder.AddHttpStatusCode(HttpStatusCode.NoContent);
            this._builder.AddMessageError(((int)HttpStatusCode.NoContent).ToString(), "data was not retrieved");
          }
        }
        else
        {
          // Each failed rule adds its own "400" error entry before the status code is set.
          validatorResults.ForEach(error => this._builder.AddMessageError(((int)HttpStatusCode.BadRequest).ToString(), error.Message));
          _builder.AddHttpStatusCode(HttpStatusCode.BadRequest);
        }
      }
      catch (Exception)
      {
        _builder.AddHttpStatusCode(HttpStatusCode.InternalServerError);
        this._builder.AddMessageError(((int)HttpStatusCode.InternalServerError).ToString(), "Unexpected error");
      }

      return this._builder.Create();
    }
  }
}
