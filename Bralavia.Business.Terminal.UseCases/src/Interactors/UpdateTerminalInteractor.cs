/*
 * Updates a terminal from an UpdateRequestExternalIdTerminalInDto. A missing activation date is
 * first set to the current time from WGDB.Now. The request is then validated, mapped to a
 * TerminalRepositoryDto and passed to the repository's UpdateTerminal. A true reply gives 200 with
 * a success message and false gives 500, while failed rules give 400 with one message per rule. A
 * duplicated key thrown during the update becomes 400, a non-existing key becomes 404, and any
 * other exception becomes 500.
 */
using System;
using System.Linq;
using System.Net;
using AutoMapper;
using Bralavia.Core.UseCases.Interfaces;
using Bralavia.Business.Common.UseCases.Mappers;
using Bralavia.Core.ExtensionMethods;
using Bralavia.Core.UseCases.Builders;
using Bralavia.Core.UseCases.Services;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Business.Terminal.UseCases.Interfaces;
using Bralavia.Business.Terminal.UseCases.Validators;
using WELVOLIA.Common;
using Bralavia.Core.Infrastructure.Exceptions;
using Bralavia.Business.Common.UseCases.Interfaces;
using Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Business.Terminal.UseCases.Mappers;
using Bralavia.Database;

namespace Bralavia.Business.Terminal.UseCases.Interactors
{
  public class UpdateTerminalInteractor : IInteractorRequestHandler<UpdateRequestExternalIdTerminalInDto, UpdateTerminalOutDto>
  {
    private readonly ITerminalRepository _terminalRepository;
    private readonly IRequestResultBuilder<UpdateTerminalOutDto> _builder;
    private readonly Mapper<UpdateRequestExternalIdTerminalInDto, TerminalRepositoryDto> _inDtoToDomain;
    private readonly IGeneralParamServices _generalParamServices;
    private readonly ITerminalCommonServices _terminalCommonServices;
    private readonly IRules<UpdateRequestExternalIdTerminalInDto> _updateTerminalRules;

    public UpdateTerminalInteractor(
        ITerminalRepository terminalRepository,
        IGeneralParamServices generalParamServices,
        ITerminalCommonServices terminalCommonServices,
        IRules<UpdateRequestExternalIdTerminalInDto> updateTerminalRules)
    {
      // Every dependency is required, so a null argument stops construction with
      // ArgumentNullException instead of failing later inside Handle.
      _terminalRepository = terminalRepository ?? throw new ArgumentNullException(nameof(terminalRepository));
      _builder = new RequestResultBuilder<UpdateTerminalOutDto>();
      _inDtoToDomain = new Mapper<UpdateRequestExternalIdTerminalInDto, TerminalRepositoryDto>(new[] { new UpdateTerminalDtoProfile() });
      _generalParamServices = generalParamServices ?? throw new ArgumentNullException(nameof(generalParamServices));
      _terminalCommonServices = terminalCommonServices ?? throw new ArgumentNullException(nameof(terminalCommonServices));
      _updateTerminalRules = updateTerminalRules ?? throw new ArgumentNullException(nameof(updateTerminalRules));
    }

    public IRequestResult<UpdateTerminalOutDto> Handle(UpdateRequestExternalIdTerminalInDto updateTerminalInDto)
    {
      try
      {
        // DateTime.MinValue is the default value of a DateTime, so a request that never set
        // ActivationDate arrives holding it.
        if (updateTerminalInDto.ActivationDate == DateTime.MinValue)
        {
          // The date is filled in before Validate runs, so the rules check this value rather than
          // MinValue.
          updateTerminalInDto.ActivationDate = WGDB.Now;
        }

        var validations = _updateTerminalRules.Validate(updateTerminalInDto);

        if (!validations.Any())
        {
          // The mapping follows UpdateTerminalDtoProfile and runs only on input that passed every
          // rule.
          var updateTerminalSpecificDto = _inDtoToDomain.Map(updateTerminalInDto);

          if (updateTerminalSpecificDto != null)
          {

            // A false reply from the repository with no exception is treated as an unexpected
            // failure and answered with 500 and the generic error message.
            if (_terminalRepository.UpdateTerminal(updateTerminalSpecificDto))
            {
              _builder.AddHttpStatusCode(HttpStatusCode.OK);
              _builder.AddMessage(Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_TERMINAL_UPDATE_OK"));
            }
            else
            {
              _builder.AddHttpStatusCode(HttpStatusCode.InternalServerError);
              _builder.AddMessageError(((int)BralaviaCodes.UnexpectedError).ToString(), Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_UNEXPECTED_ERROR"));
            }
          }
        }
        else
        {
          validations.ForEach(error =>
          {
            _builder.AddMessageError(((int)BralaviaCodes.BadRequest).ToString(), error.Message);
          });
          _builder.AddHttpStatusCode(HttpStatusCode.BadRequest);
        }
      }
      catch (DuplicatedKeyException)
      {
        // A key clash raised by the update is answered as a bad request (400), not as a server
        // error.
        _builder.AddHttpStatusCode(HttpStatusCode.BadRequest);
        _builder.AddMessageError(((int)BralaviaCodes.UnexpectedError).ToString(), "Duplicated Key Exception");
      }
      catch (NonExistingKeyException)
      {
        _builder.AddHttpStatusCode(HttpStatusCode.NotFound);
        _builder.AddMessageError(((int)BralaviaCodes.UnexpectedError).ToString(), "Key not founded");
      }
      catch (Exception)
      {
        _builder.AddHttpStatusCode(HttpStatusCode.InternalServerError);
        // Here the error code is the HTTP 500 number itself, while the other error branches use
        // BralaviaCodes values.
        _builder.AddMessageError(((int)HttpStatusCode.InternalServerError).ToString(), Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_UNEXPECTED_ERROR"));
      }

      return _builder.Create();
    }
  }
}
