/*
 * Assigns a serial number to an existing terminal and removes the matching pending record. Handle
 * checks the input with the injected rules and loads the terminal whose id equals the input's
 * ExternalRequestId. It marks that terminal as an active SasHost carrying the serial number and
 * passes it to ExecuteAssignPendingTerminal. That method runs the terminal update and the pending
 * delete inside one transaction from the shared wrapper. Outcomes go into the request result
 * builder: 204 on success, 400 with one message per failed rule, and 500 on a failed transaction
 * or an unexpected exception, while a missing terminal is thrown instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Bralavia.Business.Common.UseCases.Mappers;
using Bralavia.Business.Terminal.Domain.Enums;
using Bralavia.Business.Terminal.Filters.Filters;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Business.Terminal.UseCases.Interfaces;
using Bralavia.Business.Terminal.UseCases.Mappers;
using Bralavia.Business.Terminal.UseCases.Validators;
using Bralavia.Core.ExtensionMethods;
using Bralavia.Core.Infrastructure.Exceptions;
using Bralavia.Core.Infrastructure.Filters;
using Bralavia.Core.UseCases.Builders;
using Bralavia.Core.UseCases.Interfaces;
using WELVOLIA.Common;

namespace Bralavia.Business.Terminal.UseCases.Interactors
{
  public class AssignTerminalFromPendingInteractor : IInteractorRequestHandler<AssignTerminalFromPendingInDto, bool>
  {
    #region Privates

    /// <summary>
    /// The terminal repository
    /// </summary>
    private readonly ITerminalRepository _terminalRepository;

    /// <summary>
    /// The terminal pending repository
    /// </summary>
    private readonly ITerminalPendingRepository _terminalPendingRepository;

    /// <summary>
    /// Result Builder
    /// </summary>
    private readonly IRequestResultBuilder<bool> _builder;

    /// <summary>
    /// The interactor rules
    /// </summary>
    private readonly IRules<AssignTerminalFromPendingInDto> _assignTerminalFromPendingRules;

    /// <summary>
    /// The transaction wrapper
    /// </summary>
    public readonly ITransactionWrapper _transactionWrapper;

    /// <summary>
    /// Profile mapper for DB to API communications
    /// </summary>
    private readonly Mapper<AssignTerminalFromPendingInDto, TerminalPendingRepositoryDto> _inDtoToRepository;

    #endregion
    #region Constructors

    public AssignTerminalFromPendingInteractor(ITerminalRepository terminalRepository, ITerminalPendingRepository terminalPendingRepository, IRules<AssignTerminalFromPendingInDto> assignTerminalFromPendingRules, ITransactionWrapper transactionWrapper)
    {
      _builder = new RequestResultBuilder<bool>();
      _terminalRepository = terminalRepository;
      _terminalPendingRepository = terminalPendingRepository;
      _assignTerminalFromPendingRules = assignTerminalFromPendingRules;
      _transactionWrapper = transactionWrapper;
      _inDtoToRepository = new Mapper<AssignTerminalFromPendingInDto, TerminalPendingRepositoryDto>(new TerminalPendingOutDtoProfile());
    }

    #endregion

    #region Interface

    /// <summary>
    /// Handle request
    /// </summary>
    /// <param name="assignTerminalInDto"></param>
    /// <returns></returns>
    public IRequestResult<bool> Handle(AssignTerminalFromPendingInDto assignTerminalInDto)
    {
      try
      {
        bool isDone = false;
        IEnumerable<ValidationResult> resultErrors = _assignTerminalFromPendingRules.Validate(assignTerminalInDto);
        if (!resultErrors.Any())
        {
          // The lookup keys on ExternalRequestId; the serial number is used only for the new
          // values and to find the pending row to delete.
          Criteria criteria = new Criteria(new TerminalByIdFilter(assignTerminalInDto.ExternalRequestId));
          TerminalRepositoryDto terminal = _terminalRepository.GetTerminalById(criteria);
          if (terminal != null)
          {
            // These edits change only the loaded DTO and reach storage through the update queued
            // in ExecuteAssignPendingTerminal, so they must come before that call; for serial
            // "S1", SerialNumber and ExternalId both become "S1".
            terminal.SerialNumber = assignTerminalInDto.SerialNumber;
            terminal.ExternalId = assignTerminalInDto.SerialNumber;
            terminal.Status = (int)TerminalStatusType.ACTIVE;
            terminal.TerminalType = (int)TerminalTypes.SasHost;
            isDone = ExecuteAssignPendingTerminal(assignTerminalInDto, terminal);
          }

          // isDone is false when no terminal was found, which throws, and also when the transaction
          // did not complete, which gives a 500.
          if (isDone)
          {
            _builder.AddValue(true);
            _builder.AddHttpStatusCode(HttpStatusCode.NoContent);
            _builder.AddMessage(Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_TERMINAL_UPDATE_OK"));
          }
          else if (terminal == null)
          {
            // Thrown rather than added to the builder, so the caller decides how a missing
            // terminal is answered.
            throw (new NonExistingKeyException(assignTerminalInDto.ExternalRequestId));
          }
          else
          {
            _builder.AddHttpStatusCode(HttpStatusCode.InternalServerError);
            _builder.AddMessageError(((int)TerminalActionResult.COMMON_ERROR_500).ToString(), Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_UNEXPECTED_ERROR"));
          }
        }
        else
        {
          // Every failed rule adds its own message, all under the same 400 code.
          _builder.AddHttpStatusCode(HttpStatusCode.BadRequest);
          resultErrors.ForEach(error => _builder.AddMessageError(((int)TerminalActionResult.COMMON_ERROR_400).ToString(),
              error.Message));
        }
      }
      catch (NonExistingKeyException)
      {
        // Rethrown so the general handler below does not turn the missing-key case into a 500.
        throw;
      }
      catch (Exception)
      {
        // Any other exception becomes a generic 500; the exception itself is neither rethrown nor
        // logged.
        _builder.AddHttpStatusCode(HttpStatusCode.InternalServerError);
        _builder.AddMessageError(((int)TerminalActionResult.COMMON_ERROR_500).ToString(), Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_UNEXPECTED_ERROR"));
      }

      return _builder.Create();
    }

    #endregion

    /// <summary>
    /// ExecuteAssignPendingTerminal
    /// </summary>
    /// <param name="assignTerminalInDto"></param>
    /// <param name="terminal"></param>
    /// <returns></returns>
    private bool ExecuteAssignPendingTerminal(AssignTerminalFromPendingInDto assignTerminalInDto, TerminalRepositoryDto terminal)
    {
      bool isDone;
      using (_transactionWrapper.BeginTransaction())
      {
        // Operations are queued as lambdas and run only by Execute; each reads
        // _transactionWrapper.Transaction at that point, so the update, queued first, and the
        // delete share the transaction opened above.
        _transactionWrapper.AddOperations(

          () => _terminalRepository.UpdateTerminal(terminal, _transactionWrapper.Transaction),
          () => _terminalPendingRepository.DeleteTerminalPending(
              new Criteria(new TerminalPendingFilter() { SerialNumber = assignTerminalInDto.SerialNumber }),
              _transactionWrapper.Transaction)
        );

        // The wrapper's boolean becomes the result; Handle reports false as a 500.
        isDone = _transactionWrapper.Execute();
      }

      return isDone;
    }
  }
}
