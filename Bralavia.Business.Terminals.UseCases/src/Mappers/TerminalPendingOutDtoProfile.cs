/*
 * Registers AutoMapper maps between the pending-terminal entity, its outgoing DTO and its
 * repository DTO, all matched by member name with no custom rules.
 */
using AutoMapper;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Business.Terminals.Domain.Entities;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;

namespace Bralavia.Business.Terminals.UseCases.Mappers
{
    public class TerminalPendingOutDtoProfile : Profile
    {
        public TerminalPendingOutDtoProfile()
        {
            CreateMap<TerminalPending, GetTerminalPendingOutDto>();
            CreateMap<TerminalPending, TerminalPendingRepositoryDto>();
            // The two DTOs map in both directions, while the entity maps only outward.
            CreateMap<TerminalPendingRepositoryDto, GetTerminalPendingOutDto>();
            CreateMap<GetTerminalPendingOutDto, TerminalPendingRepositoryDto>();
        }

    }
}
