/*
 * Filter for pending terminal reports. From_Reported and To_Reported give an inclusive range on
 * reported, and Like_VendorId matches a substring of vendorid.
 */
using Bralavia.Core.Interfaces.Filters;
using System;

namespace Bralavia.Business.Terminal.Filters.Filters
{
    public class TerminalPendingFilter : IFilter
    {
        public int? Id { get; set; }
        public int? Source { get; set; }
        public string Like_VendorId { get; set; }
        public string SerialNumber { get; set; }
        public DateTime? From_Reported { get; set; }
        public DateTime? To_Reported { get; set; }
        public string[] In_VendorId { get; set; }
    }
}
