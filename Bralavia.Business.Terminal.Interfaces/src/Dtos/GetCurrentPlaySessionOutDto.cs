namespace Bralavia.Business.Terminal.Interfaces.Dtos
{
    /// <summary>
    /// A terminal's open play session and where the terminal stands.
    /// </summary>
    public class GetCurrentPlaySessionOutDto
    {
        public long PlaySessionId { get; set; }
        public long AccountId { get; set; }
        public string Provider { get; set; }
        public string Area { get; set; }
        public string Bank { get; set; }
        public int Position { get; set; }
        public string FloorId { get; set; }
    }
}
