using AutoMapper;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;

namespace Bralavia.Business.Terminal.UseCases.Mappers
{
  /// <summary>
  /// UpdateTerminalDtoProfile Profiler mapper
  /// </summary>
  public class UpdateTerminalDtoProfile : TerminalBaseProfiler<UpdateRequestExternalIdTerminalInDto>
  {
    /// <summary>
    /// UpdateTerminalDtoProfile
    /// </summary>
    public UpdateTerminalDtoProfile()
    {
    }
  }
}
