/*
 * Filter that matches terminals by ExternalRequestId.
 */
using Bralavia.Core.Interfaces.Filters;

namespace Bralavia.Business.Terminal.Filters.Filters
{
    public class TerminalByIdFilter : IFilter
    {
        public TerminalByIdFilter(string externalRequestId = null)
        {
            // Because null becomes an empty string, the externalrequestid = @ExternalRequestId
            // condition is always emitted.
            ExternalRequestId = externalRequestId == null ? string.Empty : externalRequestId;
        }
        public string ExternalRequestId { get; set; }
    }
}
