/*
 * Filter for listing terminals. By default it keeps only unassigned external terminals that have
 * pending status; setting TerminalType or Status to null removes that condition.
 */
using Bralavia.Business.Terminal.Domain.Constants;
using Bralavia.Business.Terminal.Domain.Enums;
using Bralavia.Core.Interfaces.Filters;

namespace Bralavia.Business.Terminal.Filters.Filters
{
    public class TerminalListFilter : IFilter
    {
        public int? TerminalType { get; set; } = (int)TerminalTypes.ExternalNotAssigned;
        public int? Status { get; set; } = (int)TerminalStatus.STATUS_PENDING;
        public int? Id { get; set; }
        public string ExternalRequestId { get; set; }
        public string Like_Name { get; set; }
        /// <summary>
        /// Left at false, it still adds "externalrequestid IS Not NULL", so only terminals with a
        /// request id are listed.
        /// </summary>
        public bool Is_ExternalRequestId { get; set; }
    }
}
