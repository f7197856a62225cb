using System;

namespace Bralavia.Business.Terminal.Interfaces.Dtos.Internal
{
    /// <summary>
    /// A terminals_pending row as TerminalPendingRepository reads and writes it.
    /// </summary>
    public class TerminalPendingRepositoryDto
    {
        public int Id { get; set; }
        public int? Source { get; set; }
        public string VendorId { get; set; }
        public string SerialNumber { get; set; }
        public int? MachineNumber { get; set; }
        public DateTime Reported { get; set; }
        public bool Ignore { get; set; }
        public int TerminalType { get; set; }
    }
}
