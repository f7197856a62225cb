namespace Bralavia.Business.Terminal.Interfaces.Dtos
{
    /// <summary>
    /// One terminal of a list; the list interactor adds one per row.
    /// </summary>
    public class GetTerminalListOutDto : GetTerminalOutDto
    {
    }
}
