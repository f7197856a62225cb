using System;

namespace Bralavia.Business.Terminal.Interfaces.Dtos
{
    /// <summary>
    /// A machine reported on the floor but not yet registered as a terminal.
    /// </summary>
    public class GetTerminalPendingOutDto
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
