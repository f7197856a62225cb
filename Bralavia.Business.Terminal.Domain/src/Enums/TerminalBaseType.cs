/*
 * Two base kinds of terminal; Terminal's constructor defaults to GamingTerminal.
 */
namespace Bralavia.Business.Terminal.Domain.Enums
{
    public enum TerminalBaseType
    {
        IntermediateServer = 0,
        GamingTerminal = 1,
    }
}
