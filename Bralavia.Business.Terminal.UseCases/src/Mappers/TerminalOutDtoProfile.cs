/*
 * AutoMapper profile for terminal output with three maps: a list of SasHost or a list of
 * TerminalRepositoryDto into one GetTerminalOutDto, and a single TerminalRepositoryDto into
 * SasHost, with properties matched by naming conventions.
 */
using AutoMapper;
using System.Collections.Generic;
using Bralavia.Business.Terminal.Domain.Entities;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;

namespace Bralavia.Business.Terminal.UseCases.Mappers
{
  /// <summary>
  /// TerminalOutDtoProfile Profiler mapper
  /// </summary>
  public class TerminalOutDtoProfile : Profile
  {
    /// <summary>
    /// TerminalOutDtoProfile
    /// </summary>
    public TerminalOutDtoProfile()
    {
      CreateMap<List<SasHost>, GetTerminalOutDto>();
      CreateMap<List<TerminalRepositoryDto>, GetTerminalOutDto>();
      CreateMap<TerminalRepositoryDto, SasHost>();
    }
  }
}
