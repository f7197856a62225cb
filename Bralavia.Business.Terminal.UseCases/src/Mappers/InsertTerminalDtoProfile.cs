using AutoMapper;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;

namespace Bralavia.Business.Terminal.UseCases.Mappers
{
  /// <summary>
  /// InsertTerminalDtoProfile Profiler mapper
  /// </summary>
  public class InsertTerminalDtoProfile : TerminalBaseProfiler<InsertTerminalInDto>
  {
    /// <summary>
    /// InsertTerminalDtoProfile
    /// </summary>
    public InsertTerminalDtoProfile()
    {
    }
  }
}
