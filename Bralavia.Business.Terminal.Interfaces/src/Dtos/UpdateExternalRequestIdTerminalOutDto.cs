namespace Bralavia.Business.Terminal.Interfaces.Dtos
{
    /// <summary>
    /// Result of an external request id update; the answer is in the result's status and messages.
    /// </summary>
    public class UpdateExternalRequestIdTerminalOutDto
    {
    }
}
