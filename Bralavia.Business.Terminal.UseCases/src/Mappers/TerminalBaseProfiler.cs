using AutoMapper;
using System;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Core.Interfaces.Mappers;

namespace Bralavia.Business.Terminal.UseCases.Mappers
{
  public class TerminalBaseProfiler<DTO> : Profile
  {
    public TerminalBaseProfiler()
    {
      MapperConfiguration config = new MapperConfiguration(cfg =>
      {
        // Maps an empty string to null, so "" becomes null and "A1" stays "A1". A date on
        // DateTime.MinValue also becomes null. Like the maps below, they are registered on this
        // profile, so the mappers built from it apply them.
        CreateMap<string, string>().ConvertUsing(o => string.IsNullOrEmpty(o) ? null : o);
        CreateMap<DateTime, DateTime?>().ConvertUsing(o => o.Date == DateTime.MinValue ? (DateTime?)null : o);
        // These maps are registered on this profile rather than on cfg. They run both ways between
        // DTO, SasHost and TerminalRepositoryDto.
        CreateMap<DTO, Terminal.Domain.Entities.SasHost>();
        CreateMap<Terminal.Domain.Entities.SasHost, DTO>();
        CreateMap<DTO, TerminalRepositoryDto>();
        CreateMap<TerminalRepositoryDto, DTO>();
        CreateMap<Terminal.Domain.Entities.SasHost, TerminalRepositoryDto>();
        CreateMap<TerminalRepositoryDto, Terminal.Domain.Entities.SasHost>();
      });
      // Throws during profile construction if the local configuration is invalid.
      config.AssertConfigurationIsValid();
    }
  }
}
