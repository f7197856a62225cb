/*
 * AutoMapper profile for pending terminals. The TerminalPending entity maps to both the repository
 * DTO and the out DTO, and the repository DTO and the out DTO map in both directions; no map leads
 * back to the entity.
 */
using AutoMapper;
using Bralavia.Business.Terminal.Domain.Entities;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;

namespace Bralavia.Business.Terminal.UseCases.Mappers
{
  /// <summary>
  /// TerminalPendingOutDtoProfile Profiler mapper
  /// </summary>
  public class TerminalPendingOutDtoProfile : Profile
  {
    /// <summary>
    /// TerminalPendingOutDtoProfile
    /// </summary>
    public TerminalPendingOutDtoProfile()
    {
      CreateMap<TerminalPending, GetTerminalPendingOutDto>();
      CreateMap<TerminalPending, TerminalPendingRepositoryDto>();
      CreateMap<TerminalPendingRepositoryDto, GetTerminalPendingOutDto>();
      CreateMap<GetTerminalPendingOutDto, TerminalPendingRepositoryDto>();
    }
  }
}
