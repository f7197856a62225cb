/*
 * Inserts a new terminal. Handle validates the InsertTerminalInDto with the injected rules, maps
 * it to a repository DTO, sets the currency ISO code from general parameters, and hands the DTO to
 * the repository. Validation failures give 400 with one entry per failed rule, and a successful
 * insert gives 204. Unexpected exceptions give 500, while duplicate-key and missing-key exceptions
 * are rethrown to the caller. The builder is a field created in the constructor and shared by
 * every call on the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Bralavia.Business.Common.UseCases.Interfaces;
using Bralavia.Business.Common.UseCases.Mappers;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Business.Terminals.UseCases.Interfaces;
using Bralavia.Business.Terminals.UseCases.Mappers;
using Bralavia.Business.Terminals.UseCases.Validators;
using Bralavia.Core.ExtensionMethods;
using Bralavia.Core.Infrastructure.Exceptions;
using Bralavia.Core.UseCases.Builders;
using Bralavia.Core.UseCases.Interfaces;

namespace Bralavia.Business.Terminals.UseCases.Interactors
{
  /// <summary>
  /// Interactor to insert a terminal
  /// </summary>
  public class InsertTerminalInteractor : IInteractorRequestHandler<InsertTerminalInDto, InsertTerminalOutDto>
  {
    private readonly ITerminalRepository _terminalRepository;
    private readonly IRequestResultBuilder<InsertTerminalOutDto> _builder;
    private readonly Mapper<InsertTerminalInDto, TerminalRepositoryDto> _inDtoToRepository;
    private readonly IGeneralParamServices _generalParamServices;
    private readonly ITerminalCommonServices _terminalCommonServices;
    private readonly IRules<InsertTerminalInDto> _insertTerminalRules;

    public InsertTerminalInteractor(ITerminalRepository TerminalRepository, IGeneralParamServices GeneralParamServices,
      ITerminalCommonServices terminalCommonServices, IRules<InsertTerminalInDto> insertTerminalRules)
    {
      // Each injected dependency is null-checked, so a missing one fails at construction rather
      // than inside Handle.
      this._terminalRepository = TerminalRepository ?? throw new ArgumentNullException(nameof(TerminalRepository));
      this._generalParamServices = GeneralParamServices ?? throw new ArgumentNullException(nameof(GeneralParamServices));
      this._builder = new RequestResultBuilder<InsertTerminalOutDto>();
      this._inDtoToRepository = new Mapper<InsertTerminalInDto, TerminalRepositoryDto>(new InsertTerminalDtoProfile());
      this._terminalCommonServices = terminalCommonServices ?? throw new ArgumentNullException(nameof(terminalCommonServices));
      this._insertTerminalRules = insertTerminalRules ?? throw new ArgumentNullException(nameof(insertTerminalRules));
    }

    /// <summary>
    /// Handle inserting terminal
    /// </summary>
    public IRequestResult<InsertTerminalOutDto> Handle(InsertTerminalInDto insertTerminalInDto)
    {
      try
      {
        IEnumerable<ValidationResult> validatorResults = this._insertTerminalRules.Validate(insertTerminalInDto);
        if (!validatorResults.Any())
        {
          TerminalRepositoryDto terminalRepositoryDto = this._inDtoToRepository.Map(insertTerminalInDto);
          // If the mapper yields null, nothing is inserted and no status or message is added, so
          // Create returns whatever the builder already holds.
          if (terminalRepositoryDto is not null)
          {
            // The ISO code does not come from the request. It is read from the RegionalOptions
            // section under CurrencyISOCode, with "USD" passed as the last argument.
            terminalRepositoryDto.IsoCode = this._generalParamServices.GetString("RegionalOptions", "CurrencyISOCode", "USD");
            this._terminalRepository.InsertTerminal(terminalRepositoryDto);
            this._builder.AddHttpStatusCode(HttpStatusCode.NoContent);
            this._builder.AddMessage("data was inserted successfully");
          }
        }
        else
        {
          validatorResults.ForEach(error => this._builder.AddMessageError(((int)HttpStatusCode.BadRequest).ToString(), error.Message));
          this._builder.AddHttpStatusCode(HttpStatusCode.BadRequest);
        }
      }
      catch (DuplicatedKeyException)
      {
        // Rethrown so the caller receives the duplicate-key exception itself instead of a 500
        // result.
        throw;
      }
      catch (NonExistingKeyException)
      {
        // Likewise rethrown rather than turned into a 500.
        throw;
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
