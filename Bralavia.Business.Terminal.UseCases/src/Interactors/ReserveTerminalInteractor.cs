/*
 * Handles a terminal reservation request. The injected rules check the input first, and the
 * repository is asked to reserve the terminal for the account only when no rule fails, inside a
 * database transaction. An empty error message from the repository commits the transaction and
 * returns the expiration minutes with 200. Any other message rolls the transaction back and sends
 * the repository's error code and message with 500. Failed rules give 400 with one error per rule,
 * any exception gives 500 with a generic message, and every path ends in LogErrorAndCreate.
 */
using System;
using System.Linq;
using System.Net;
using AutoMapper;
using Bralavia.Core.UseCases.Interfaces;
using Bralavia.Business.Common.UseCases.Mappers;
using Bralavia.Core.ExtensionMethods;
using Bralavia.Core.UseCases.Services;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Business.Terminal.UseCases.Interfaces;
using Bralavia.Business.Terminal.UseCases.Validators;
using WELVOLIA.Common;
using Bralavia.Business.Terminal.Interfaces.Interfaces;

using Bralavia.Core.Adapters.Interfaces;
using Bralavia.Database;
using Bralavia.Business.Terminal.UseCases.Mappers;

namespace Bralavia.Business.Terminal.UseCases.Interactors
{
  public class ReserveTerminalInteractor : IInteractorRequestHandler<ReserveTerminalInDto, ReserveTerminalOutDto>
  {
    private readonly ITerminalRepository _terminalRepository;
    private readonly RequestResultLoggerBuilder<ReserveTerminalOutDto> _builder;
    private readonly Mapper<ReserveTerminalInDto, TerminalRepositoryDto> _inDtoToDomain;
    private readonly IRules<ReserveTerminalInDto> _reserveTerminalRules;
    private readonly ILogger _logger;

    public ReserveTerminalInteractor(
        ITerminalRepository terminalRepository,
        IRules<ReserveTerminalInDto> reserveTerminalRules,
        ILogger logger)
    {
      _logger = logger;
      _terminalRepository = terminalRepository ?? throw new ArgumentNullException(nameof(terminalRepository));
      // The builder gathers status, value and messages during Handle; it is built once here with
      // the logger and reused by every call on this instance.
      _builder = new RequestResultLoggerBuilder<ReserveTerminalOutDto>(_logger);
      _inDtoToDomain = new Mapper<ReserveTerminalInDto, TerminalRepositoryDto>(new[] { new ReserveTerminalDtoProfile() });
      _reserveTerminalRules = reserveTerminalRules ?? throw new ArgumentNullException(nameof(reserveTerminalRules));
    }

    public IRequestResult<ReserveTerminalOutDto> Handle(ReserveTerminalInDto reserveTerminalInDto)
    {
      try
      {
        ReserveTerminalOutDto reservationResult = new ReserveTerminalOutDto();

        var validations = _reserveTerminalRules.Validate(reserveTerminalInDto);

        if (validations.Any() == false)
        {
          // The open transaction is handed to the repository so the reservation runs inside it,
          // and the explicit Commit or Rollback below settles it before the using block disposes
          // it.
          using (DB_TRX dbTrx = new DB_TRX())
          {
            TerminalReservationResultDto reserveResult = _terminalRepository.ReserveTerminal(
                reserveTerminalInDto.TerminalId,
                reserveTerminalInDto.AccountId,
                dbTrx.SqlTransaction);

            // Success is judged only by a null or empty error message, not by the error code.
            if (string.IsNullOrEmpty(reserveResult.ErrorMessage)) 
            {
              dbTrx.Commit();
              reservationResult = new ReserveTerminalOutDto
              {
                ExpirationMinutes = reserveResult.ExpirationMinutes,
              };
              _builder.AddValue(reservationResult);
              _builder.AddHttpStatusCode(HttpStatusCode.OK);
              _builder.AddMessage(Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_DATA_RETRIEVED_OK"));
            }
            else
            {
              dbTrx.Rollback();
              _builder.AddHttpStatusCode(HttpStatusCode.InternalServerError);
              _builder.AddMessageError(reserveResult.ErrorCode.ToString(), reserveResult.ErrorMessage);
            }
          }
        }
        else
        {
          validations.ForEach(error =>
          {
            // Each failed rule adds its own error under the BadRequest code, so three failing
            // rules give three messages under one 400 status.
            _builder.AddMessageError(((int)BralaviaCodes.BadRequest).ToString(), error.Message);
          });
          _builder.AddHttpStatusCode(HttpStatusCode.BadRequest);
        }
      }
      catch (Exception)
      {
        _builder.AddHttpStatusCode(HttpStatusCode.InternalServerError);
        _builder.AddMessageError(((int)HttpStatusCode.InternalServerError).ToString(), Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_UNEXPECTED_ERROR"));
      }
      // Runs after the try and after any catch, so every path returns a result.
      return _builder.LogErrorAndCreate();
    }
  }
}
