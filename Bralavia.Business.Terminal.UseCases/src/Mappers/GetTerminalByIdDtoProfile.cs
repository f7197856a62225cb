/*
 * AutoMapper profile declaring one map, from a list of GetTerminalByIdResultDto items to a single
 * GetTerminalByIdOutDto, so a whole result list is the source.
 */
using AutoMapper;
using System.Collections.Generic;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;

namespace Bralavia.Business.Terminal.UseCases.Mappers
{
  /// <summary>
  /// GetTerminalByIdDtoProfile Profiler mapper
  /// </summary>
  public class GetTerminalByIdDtoProfile : Profile
  {
    /// <summary>
    /// GetTerminalByIdDtoProfile
    /// </summary>
    public GetTerminalByIdDtoProfile()
    {
      CreateMap<List<GetTerminalByIdResultDto>, GetTerminalByIdOutDto>();
    }
  }
}
