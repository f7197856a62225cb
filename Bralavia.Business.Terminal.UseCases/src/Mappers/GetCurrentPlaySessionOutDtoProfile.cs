/*
 * AutoMapper profile with one map, from the repository's current play session DTO to the out DTO,
 * with properties matched by AutoMapper's naming conventions.
 */
using AutoMapper;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;

namespace Bralavia.Business.Terminal.UseCases.Mappers
{
  /// <summary>
  /// GetCurrentPlaySessionOutDtoProfile Profiler mapper
  /// </summary>
  public class GetCurrentPlaySessionOutDtoProfile : Profile
  {
    /// <summary>
    /// GetCurrentPlaySessionOutDtoProfile
    /// </summary>
    public GetCurrentPlaySessionOutDtoProfile()
    {
      CreateMap<CurrentPlaySessionRepositoryDto, GetCurrentPlaySessionOutDto>();
    }
  }
}
