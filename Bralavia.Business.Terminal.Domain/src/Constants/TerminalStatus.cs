namespace Bralavia.Business.Terminal.Domain.Constants
{
    /// <summary>
    /// Status codes stored in te_status; the numbers follow TerminalStatusType, where a terminal
    /// not yet installed (3) is the pending one.
    /// </summary>
    public enum TerminalStatus
    {
        STATUS_RETIRED = 2,
        STATUS_PENDING = 3
    }
}
