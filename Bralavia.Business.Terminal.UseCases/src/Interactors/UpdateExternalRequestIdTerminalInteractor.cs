/*
 * Updates a terminal's external request id. The injected rules check the request, and only when
 * none fails is it mapped to a TerminalRepositoryDto and passed to the repository, whose boolean
 * reply picks 200 or 500. Failed rules give 400 with one error message per rule. Exceptions are
 * translated by type: a duplicated key gives 400, a non-existing key gives 404, and any other
 * exception gives 500. C# requires these specific catch clauses to come before the general
 * Exception catch.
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

namespace Bralavia.Business.Terminal.UseCases.Interactors
{
  public class UpdateExternalRequestIdTerminalInteractor : IInteractorRequestHandler<UpdateExternalRequestIdTerminalInDto, UpdateExternalRequestIdTerminalOutDto>
  {
    private readonly ITerminalRepository _terminalRepository;
    /// <summary>
    /// Collects the status code and messages during Handle; it is created once in the constructor
    /// and shared by every call on this instance.
    /// </summary>
    private readonly IRequestResultBuilder<UpdateExternalRequestIdTerminalOutDto> _builder;
    private readonly Mapper<UpdateExternalRequestIdTerminalInDto, TerminalRepositoryDto> _inDtoToRepository;
    private readonly IGeneralParamServices _generalParamServices;
    private readonly ITerminalCommonServices _terminalCommonServices;
    private readonly IRules<UpdateExternalRequestIdTerminalInDto> _updateTerminalRules;

    public UpdateExternalRequestIdTerminalInteractor(
        ITerminalRepository terminalRepository,
        IGeneralParamServices generalParamServices,
        ITerminalCommonServices terminalCommonServices,
        IRules<UpdateExternalRequestIdTerminalInDto> updateTerminalRules)
    {
      _terminalRepository = terminalRepository;
      _builder = new RequestResultBuilder<UpdateExternalRequestIdTerminalOutDto>();
      // The mapper is built from a single profile, which defines how the input DTO's fields become
      // a TerminalRepositoryDto.
      _inDtoToRepository = new Mapper<UpdateExternalRequestIdTerminalInDto, TerminalRepositoryDto>(new[] { new UpdateExternalRequestIdTerminalDtoProfile() });
      _generalParamServices = generalParamServices;
      _terminalCommonServices = terminalCommonServices;
      _updateTerminalRules = updateTerminalRules;
    }

    public IRequestResult<UpdateExternalRequestIdTerminalOutDto> Handle(
        UpdateExternalRequestIdTerminalInDto updateExternalRequestIdTerminalInDto)
    {
      try
      {
        var validations = _updateTerminalRules.Validate(updateExternalRequestIdTerminalInDto);

        if (!validations.Any())
        {
          // Mapping happens only after validation, so the mapper only sees input that passed every
          // rule.
          var updateTerminalSpecificDto = _inDtoToRepository.Map(updateExternalRequestIdTerminalInDto);

          if (updateTerminalSpecificDto != null)
          {
            // The repository signals success with a boolean, and a false reply with no exception
            // is answered as an unexpected error with 500.
            if (_terminalRepository.UpdateExternalRequestIdTerminal(updateTerminalSpecificDto))
            {
              _builder.AddHttpStatusCode(HttpStatusCode.OK);
              _builder.AddMessage(Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_EXTERNAL_REQUEST_UPDATED_OK"));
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
            // The error code is the numeric value of BralaviaCodes.BadRequest written as text, and
            // it is the same for every failed rule.
            _builder.AddMessageError(((int)BralaviaCodes.BadRequest).ToString(), error.Message);
          });
          _builder.AddHttpStatusCode(HttpStatusCode.BadRequest);
        }
      }
      catch (DuplicatedKeyException)
      {
        // A duplicate key raised by the update is reported as a client error (400), not a server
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
        _builder.AddMessageError(((int)HttpStatusCode.InternalServerError).ToString(), Resource.String("STR_BRALAVIA_BUSINESS_TERMINAL_UNEXPECTED_ERROR"));
      }

      // Create builds the result from whatever status and messages the branch above added.
      return _builder.Create();
    }
  }
}
