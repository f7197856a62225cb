namespace Bralavia.Business.Terminal.Interfaces.Dtos
{
    /// <summary>
    /// Request to reserve a terminal for a player account.
    /// </summary>
    public class ReserveTerminalInDto
    {
        public int TerminalId { get; set; }
        public long AccountId { get; set; }
    }
}
