/*
 * AutoMapper profile that maps each CurrentPlaySessionRepositoryDto to a CurrentPlaySessionOutDto
 * by matching member names. The play-session collection mapper relies on this element map.
 */
using AutoMapper;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;

namespace Bralavia.Business.Terminal.UseCases.Mappers
{
    public class CurrentPlaySessionOutDtoProfile : Profile
    {
        public CurrentPlaySessionOutDtoProfile()
        {
            CreateMap<CurrentPlaySessionRepositoryDto, CurrentPlaySessionOutDto>();
        }
    }
}
