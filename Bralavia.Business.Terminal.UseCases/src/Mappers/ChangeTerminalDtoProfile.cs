/*
 * Two mapping profiles for ChangeTerminalInDto that add nothing of their own. Both take every map
 * from TerminalBaseProfiler, and the change interactor builds one mapper from each.
 */
using AutoMapper;
using Bralavia.Business.Terminal.Filters;
using Bralavia.Business.Terminal.Interfaces.Dtos;
using Bralavia.Terminals.Application.BusinessLayer.Terminal;

namespace Bralavia.Business.Terminal.UseCases.Mappers
{
    public class ChangeTerminalDtoProfile : TerminalBaseProfiler<ChangeTerminalInDto>
    {
        public ChangeTerminalDtoProfile() : base()
        {

        }

    }
    public class ChangeTerminalTerminalRepositoryDtoProfile : TerminalBaseProfiler<ChangeTerminalInDto>
    {
        public ChangeTerminalTerminalRepositoryDtoProfile() : base()
        {
          
        }
    }
}
