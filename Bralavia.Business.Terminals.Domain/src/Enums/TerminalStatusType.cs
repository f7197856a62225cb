namespace Bralavia.Business.Terminals.Domain.Enums;

public enum TerminalStatusType
{
    /// <summary>
    /// ACTIVE is 0, so an unset Status reads as active.
    /// </summary>
    ACTIVE = 0,        // Active
    OUT_OF_SERVICE = 1,// Temporally Out Of Service.
    RETIRED = 2,       // Retired
    NOT_INSTALED = 3,  // Not Installed
}
