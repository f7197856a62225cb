using AutoMapper;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;

namespace Bralavia.Business.Terminal.UseCases.Mappers
{
  /// <summary>
  /// UpdateExternalRequestIdTerminalDtoProfile Profiler mapper
  /// </summary>
  public class UpdateExternalRequestIdTerminalDtoProfile : TerminalBaseProfiler<UpdateExternalRequestIdTerminalInDto>
  {
    /// <summary>
    /// UpdateExternalRequestIdTerminalDtoProfile
    /// </summary>
    public UpdateExternalRequestIdTerminalDtoProfile()
    {
    }
  }
}
