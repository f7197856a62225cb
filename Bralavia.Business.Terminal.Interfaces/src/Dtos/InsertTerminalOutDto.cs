namespace Bralavia.Business.Terminal.Interfaces.Dtos
{
    /// <summary>
    /// Result of a terminal insert; the answer is in the result's status and messages.
    /// </summary>
    public class InsertTerminalOutDto
    {
    }
}
