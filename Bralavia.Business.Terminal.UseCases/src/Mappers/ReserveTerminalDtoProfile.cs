using AutoMapper;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;

namespace Bralavia.Business.Terminal.UseCases.Mappers
{
  /// <summary>
  /// ReserveTerminalDtoProfile Profiler mapper
  /// </summary>
  public class ReserveTerminalDtoProfile : TerminalBaseProfiler<ReserveTerminalInDto>
  {
    /// <summary>
    /// ReserveTerminalDtoProfile
    /// </summary>
    public ReserveTerminalDtoProfile()
    {
    }
  }
}
