/*
 * Records a reported terminal by vendor id, serial number and optional machine number, with the
 * report time, its terminal type and an Ignore flag.
 */
using System;
using Bralavia.Business.Terminal.Domain.Enums;

namespace Bralavia.Business.Terminal.Domain.Entities
{
    public class TerminalPending
    {
        public int Id { get; set; }
        public int? Source { get; set; }
        public string VendorId { get; set; }
        public string SerialNumber { get; set; }
        public int? MachineNumber { get; set; }
        public DateTime Reported { get; set; }
        public bool Ignore { get; set; }
        public TerminalTypes TerminalType { get; set; }
  

     }
}
