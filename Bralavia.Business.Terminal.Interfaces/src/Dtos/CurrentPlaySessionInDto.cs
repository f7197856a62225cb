namespace Bralavia.Business.Terminal.Interfaces.Dtos
{
    /// <summary>
    /// Request for a terminal's current play sessions: IdType names the field that identifies the
    /// terminal ("TerminalId", "ExternalId" or "FloorId") and IdValue holds its value.
    /// </summary>
    public class CurrentPlaySessionInDto
    {
        public string IdType { get; set; }
        public string IdValue { get; set; }
    }
}
