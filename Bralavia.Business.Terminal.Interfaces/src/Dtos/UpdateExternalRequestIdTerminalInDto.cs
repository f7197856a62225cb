namespace Bralavia.Business.Terminal.Interfaces.Dtos
{
    /// <summary>
    /// Request to give the terminal with this Id a new ExternalRequestId.
    /// </summary>
    public class UpdateExternalRequestIdTerminalInDto : TerminalInDto
    {
        public int Id { get; set; }
    }
}
