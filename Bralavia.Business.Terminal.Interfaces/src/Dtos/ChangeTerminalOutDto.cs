namespace Bralavia.Business.Terminal.Interfaces.Dtos
{
    /// <summary>
    /// Result of a terminal configuration change; the answer is in the result's status and messages.
    /// </summary>
    public class ChangeTerminalOutDto
    {
    }
}
