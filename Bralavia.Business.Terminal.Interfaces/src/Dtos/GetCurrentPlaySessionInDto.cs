namespace Bralavia.Business.Terminal.Interfaces.Dtos
{
    /// <summary>
    /// Public API request for a terminal's current play session; the terminal is given by its id
    /// or by its external name, either one being enough.
    /// </summary>
    public class GetCurrentPlaySessionInDto
    {
        public long TerminalId { get; set; }
        public string TerminalName { get; set; }
    }
}
