namespace Bralavia.Business.Terminal.Interfaces.Dtos
{
    /// <summary>
    /// Request to give the pending machine with this serial number to the terminal with this
    /// external request id.
    /// </summary>
    public class AssignTerminalFromPendingInDto
    {
        public string SerialNumber { get; set; }
        public string ExternalRequestId { get; set; }
    }
}
