namespace Bralavia.Business.Terminal.Interfaces.Dtos.Internal
{
    /// <summary>
    /// A terminal's open play session as PlaySessionRepository reads it.
    /// </summary>
    public class CurrentPlaySessionRepositoryDto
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
