/*
 * AutoMapper profiles for terminals. The generic base registers two-way maps between a chosen
 * input DTO, SasHost and TerminalRepositoryDto, plus converters that turn empty strings and
 * minimum dates into null. Three subclasses fix that DTO to specific input types.
 * TerminalOutDtoProfile supplies the maps for the get-by-id interactor's mapper.
 */
using AutoMapper;
using System;
using Bralavia.Business.Common.UseCases.Mappers;
using Bralavia.Business.Terminals.Domain.Entities;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;

namespace Bralavia.Business.Terminals.UseCases.Mappers
{
    public class TerminalBaseProfiler<DTO> : Profile
    {
        public TerminalBaseProfiler()
        {
            // Every map, the converters included, is registered on this profile; the separate
            // configuration is only asserted.
            new MapperConfiguration(cfg => {

                // Null or empty strings map to null, so "" becomes null while "A1" stays "A1".
                CreateMap<string, string>().ConvertUsing(o => !string.IsNullOrEmpty(o) ? o : null);

                // Any value whose date part equals DateTime.MinValue becomes null; every other
                // date passes through unchanged.
                CreateMap<DateTime, DateTime?>()
                      .ConvertUsing(o => o.Date != DateTime.MinValue ? o : (DateTime?)null);

                CreateMap<DTO, SasHost>();
                CreateMap<SasHost, DTO>();
                CreateMap<DTO, TerminalRepositoryDto>();
                CreateMap<TerminalRepositoryDto, DTO>();
                CreateMap<SasHost, TerminalRepositoryDto>();
                CreateMap<TerminalRepositoryDto, SasHost>();

            }).AssertConfigurationIsValid();
        }
    }

    public class TerminalOutDtoProfile : Profile
    {
        public TerminalOutDtoProfile()
        {
            CreateMap<System.Collections.Generic.List<SasHost>, GetTerminalOutDto>();
            CreateMap<System.Collections.Generic.List<TerminalRepositoryDto>, GetTerminalOutDto>();
            // Maps repository rows to SasHost; the two list maps above target the single output
            // DTO.
            CreateMap<TerminalRepositoryDto, SasHost>();
        }
    }

    public class InsertTerminalDtoProfile : TerminalBaseProfiler<InsertTerminalInDto>
    {
    }

    public class UpdateExternalRequestIdTerminalDtoProfile : TerminalBaseProfiler<UpdateExternalRequestIdTerminalInDto>
    {
    }

    public class UpdateTerminalDtoProfile : TerminalBaseProfiler<UpdateRequestExternalIdTerminalInDto>
    {
    }

}
