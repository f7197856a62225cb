/*
 * Plain record of a reported terminal: its type, optional source and machine number, vendor and
 * serial, report time and an ignore flag, with no defaults set.
 */
using System;
using Bralavia.Business.Terminals.Domain.Enums;

namespace Bralavia.Business.Terminals.Domain.Entities;

public class TerminalPending
{
    public int Id { get; set; }
    public TerminalTypes TerminalType { get; set; }
    public int? Source { get; set; }
    public string VendorId { get; set; }
    public string SerialNumber { get; set; }
    public int? MachineNumber { get; set; }
    public DateTime Reported { get; set; }
    public bool Ignore { get; set; }
}
