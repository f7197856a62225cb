namespace Bralavia.Business.Terminal.Interfaces.Dtos.Internal
{
    /// <summary>
    /// Outcome of a reservation: an empty ErrorMessage means it was granted.
    /// </summary>
    public class TerminalReservationResultDto
    {
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public int ExpirationMinutes { get; set; }
    }
}
