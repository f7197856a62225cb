/*
 * Filter for BuildWhereCondition: Name becomes name = @Name, and the Diff_ properties become
 * masterid != and changeid != conditions.
 */
using Bralavia.Core.Interfaces.Filters;

namespace Bralavia.Business.Terminal.Filters.Filters
{
    public class CheckTerminalExistsFilter : IFilter
    {
        public string Name { get; set; }
        public int? Diff_MasterId { get; set; }
        public int? Diff_ChangeId { get; set; }
    }
}
