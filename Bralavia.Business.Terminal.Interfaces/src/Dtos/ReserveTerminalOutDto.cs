namespace Bralavia.Business.Terminal.Interfaces.Dtos
{
    /// <summary>
    /// A granted reservation: how many minutes it lasts.
    /// </summary>
    public class ReserveTerminalOutDto
    {
        public int ExpirationMinutes { get; set; }
    }
}
