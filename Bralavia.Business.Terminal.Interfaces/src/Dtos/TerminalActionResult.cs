namespace Bralavia.Business.Terminal.Interfaces.Dtos
{
    /// <summary>
    /// Codes the terminal interactors put on their error messages.
    /// </summary>
    public enum TerminalActionResult
    {
        MISSING_MANDATORY_FIELDS = 33,
        TERMINAL_DONT_EXIST = 66,
        ACTIVITY_DONT_EXIST = 77,
        TERMINAL_EXECUTION_EXCEPTION = 99,
        COMMON_ERROR_400 = 400,
        DO_NOT_FOUND = 404,
        COMMON_ERROR_500 = 500
    }
}
