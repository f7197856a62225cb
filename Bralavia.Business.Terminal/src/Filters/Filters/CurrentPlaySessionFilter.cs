/*
 * Filter that selects a current play session by terminal, either by id or by name.
 */
using Bralavia.Core.Interfaces.Filters;

namespace Bralavia.Business.Terminal.Filters.Filters
{
    public class CurrentPlaySessionFilter : IFilter
    {
        public CurrentPlaySessionFilter(int terminalId = 0, string terminalName = null)
        {
            TerminalId = terminalId;
            TerminalName = terminalName;
        }

        public int TerminalId { get; set; }
        public string TerminalName { get; set; }
    }
}
