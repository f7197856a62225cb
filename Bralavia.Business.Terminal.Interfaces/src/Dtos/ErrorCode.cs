namespace Bralavia.Business.Terminal.Interfaces.Dtos
{
    /// <summary>
    /// Codes the public terminal lookup puts on its error messages.
    /// </summary>
    public enum ErrorCode
    {
        TerminalNotFound = 1,
        WrongTerminalIdRequest = 2
    }
}
