/*
 * Assigns a pending terminal's serial number to an existing terminal and deletes the pending
 * entry. Handle first validates the request with the injected rules. It then loads the terminal
 * whose id equals the request's ExternalRequestId, rewrites that terminal's fields, and passes it
 * to ExecuteAssignPendingTerminal. That method queues the terminal update and the pending-row
 * delete as two operations on one transaction wrapper. Results go into a builder held in a field,
 * so every Handle call on one instance writes into the same builder.
 */
using System;
using System.Linq;
using System.Net;
using Bralavia.Business.Common.UseCases.Mappers;
using Bralavia.Business.Terminal.Filters.Filters;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Business.Terminals.Domain.Enums;
using Bralavia.Business.Terminals.UseCases.Interfaces;
using Bralavia.Business.Terminals.UseCases.Mappers;
using Bralavia.Core.ExtensionMethods;
using Bralavia.Core.Infrastructure.Exceptions;
using Bralavia.Core.Infrastructure.Filters;
using Bralavia.Core.UseCases.Builders;
using Bralavia.Core.UseCases.Interfaces;

namespace Bralavia.Business.Terminals.UseCases.Interactors
{
  /// <summary>
  /// Interactor to assign a pending terminal to an existing terminal
  /// </summary>
  public class AssignTerminalFromPendingInteractor : IInteractorRequestHandler<AssignTerminalFromPendingInDto, bool>
  {
    private readonly ITerminalRepository _terminalRepository;
    private readonly ITerminalPendingRepository _terminalPendingRepository;
    private readonly IRequestResultBuilder<bool> _builder;
    private readonly IRules<AssignTerminalFromPendingInDto> _assignTerminalFromPendingRules;
    public readonly ITransactionWrapper _transactionWrapper;
    private readonly Mapper<AssignTerminalFromPendingInDto, TerminalPendingRepositoryDto> _inDtoToRepository;

    public AssignTerminalFromPendingInteractor(ITerminalRepository terminalRepository, ITerminalPendingRepository terminalPendingRepository, IRules<AssignTerminalFromPendingInDto> assignTerminalFromPendingRules,
      ITransactionWrapper transactionWrapper)
    {
      // The builder is created once here rather than per call, so anything Handle adds to it stays
      // on this instance.
      this._builder = new RequestResultBuilder<bool>();
      this._terminalRepository = terminalRepository;
      this._terminalPendingRepository = terminalPendingRepository;
      this._assignTerminalFromPendingRules = assignTerminalFromPendingRules;
      this._transactionWrapper = transactionWrapper;
      this._inDtoToRepository = new Mapper<AssignTerminalFromPendingInDto, TerminalPendingRepositoryDto>(new TerminalPendingOutDtoProfile());
    }

    public IRequestResult<bool> Handle(AssignTerminalFromPendingInDto assignTerminalInDto)
    {
      try
      {
        var result = false;
        // An empty result set means the request passed. Any entry sends the request to the 400
        // branch, with one error message per failed rule.
        var validatorResults = _assignTerminalFromPendingRules.Validate(assignTerminalInDto);
        if (!validatorResults.Any())
        {
          // The request's ExternalRequestId serves as the terminal id for this lookup.
          var criteria = new Criteria(filter: new TerminalByIdFilter(assignTerminalInDto.ExternalRequestId));
          var terminal = _terminalRepository.GetTerminalById(criteria);
          if (terminal is not null)
          {
            terminal.SerialNumber = assignTerminalInDto.SerialNumber;
            // SerialNumber and ExternalId both take the pending serial number, so after assignment
            // the terminal's external id equals its serial.
            terminal.ExternalId = assignTerminalInDto.SerialNumber;
            terminal.Status = (int)TerminalStatusType.ACTIVE;
            terminal.TerminalType = (int)TerminalTypes.SasHost;
            // When the terminal is missing, result stays false and the missing key is thrown
            // below; a failed transaction gives a 500.
            result = this.ExecuteAssignPendingTerminal(assignTerminalInDto, terminal);
          }

          if (result)
          {
            // Success reports true with 204 No Content.
            this._builder.AddValue(true);
            this._builder.AddHttpStatusCode(HttpStatusCode.NoContent);
            this._builder.AddMessage("data was updated sucessfully");
          }
          else if (terminal is null)
          {
            throw new NonExistingKeyException(assignTerminalInDto.ExternalRequestId);
          }
          else
          {
            this._builder.AddHttpStatusCode(HttpStatusCode.InternalServerError);
            this._builder.AddMessageError(((int)HttpStatusCode.InternalServerError).ToString(), "Unexpected error");
          }
        }
        else
        {
          this._builder.AddHttpStatusCode(HttpStatusCode.BadRequest);
          validatorResults.ForEach(error => this._builder.AddMessageError(((int)HttpStatusCode.BadRequest).ToString(), error.Message));
        }

        return this._builder.Create();
      }
      catch (NonExistingKeyException)
      {
        // Rethrown so that a missing terminal reaches the caller as an exception instead of
        // becoming the 500 result built below.
        throw;
      }
      catch (Exception)
      {
        // Any other failure, including one from the repositories or the transaction, becomes a
        // 500, and execution falls through to the final Create.
        this._builder.AddHttpStatusCode(HttpStatusCode.InternalServerError);
        this._builder.AddMessageError(((int)HttpStatusCode.InternalServerError).ToString(), "Unexpected error");
      }

      return this._builder.Create();
    }

    private bool ExecuteAssignPendingTerminal(AssignTerminalFromPendingInDto assignTerminalInDto, TerminalRepositoryDto terminal)
    {
      bool result;
      // The handle returned by BeginTransaction only disposes the transaction at the end of the
      // block. The operations themselves read the Transaction property of the wrapper field.
      using (var transactionWrapper = this._transactionWrapper.BeginTransaction())
      {
        // The terminal update is queued before the delete of the pending row matched by serial
        // number, and both operations receive the same transaction object.
        this._transactionWrapper.AddOperations(
          () => { return this._terminalRepository.UpdateTerminal(terminal, this._transactionWrapper.Transaction); },
          () => { return this._terminalPendingRepository.DeleteTerminalPending(new Criteria(filter: new TerminalPendingFilter { SerialNumber = assignTerminalInDto.SerialNumber }), this._transactionWrapper.Transaction); });

        // Execute's boolean is the only success signal Handle sees; false leads to the 500 branch.
        result = this._transactionWrapper.Execute();
      }

      return result;
    }
  }
}
