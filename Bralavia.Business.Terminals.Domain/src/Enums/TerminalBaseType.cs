/*
 * Separates intermediate servers from gaming terminals; the Terminal constructor sets
 * GamingTerminal.
 */
namespace Bralavia.Business.Terminals.Domain.Enums;

public enum TerminalBaseType
{
    IntermediateServer = 0,
    GamingTerminal = 1,
}
