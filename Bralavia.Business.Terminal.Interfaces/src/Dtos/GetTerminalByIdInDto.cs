namespace Bralavia.Business.Terminal.Interfaces.Dtos
{
    /// <summary>
    /// Public API request for one terminal by its numeric id.
    /// </summary>
    public class GetTerminalByIdInDto
    {
        public int Id { get; set; }
    }
}
