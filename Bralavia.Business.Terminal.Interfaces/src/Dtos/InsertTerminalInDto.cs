namespace Bralavia.Business.Terminal.Interfaces.Dtos
{
    /// <summary>
    /// Request to register a new terminal.
    /// </summary>
    public class InsertTerminalInDto : TerminalInDto
    {
    }
}
