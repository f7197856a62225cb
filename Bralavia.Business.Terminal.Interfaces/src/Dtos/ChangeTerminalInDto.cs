namespace Bralavia.Business.Terminal.Interfaces.Dtos
{
    /// <summary>
    /// Request to start a new configuration of a terminal ("Change game/config"); it carries the
    /// same fields as an update.
    /// </summary>
    public class ChangeTerminalInDto : UpdateRequestExternalIdTerminalInDto
    {
    }
}
