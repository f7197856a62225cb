namespace Bralavia.Business.Terminal.Interfaces.Dtos
{
    /// <summary>
    /// Request to update a terminal, found by its external request id.
    /// </summary>
    public class UpdateRequestExternalIdTerminalInDto : TerminalInDto
    {
        public int? TerminalId { get; set; }
        /// <summary>
        /// Terminals sharing this master id (its configurations) all get the new name.
        /// </summary>
        public int MasterId { get; set; }
        public int? VenueId { get; set; }
        public decimal? WAP { get; set; }
    }
}
