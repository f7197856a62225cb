namespace Bralavia.Business.Terminal.Interfaces.Dtos
{
    /// <summary>
    /// One open play session of the terminal and where the terminal stands.
    /// </summary>
    public class CurrentPlaySessionOutDto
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
