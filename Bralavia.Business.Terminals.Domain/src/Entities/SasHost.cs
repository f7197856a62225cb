/*
 * Concrete terminal whose constructor tags each new instance with the SAS host terminal type.
 */
using Bralavia.Business.Terminals.Domain.Enums;

namespace Bralavia.Business.Terminals.Domain.Entities;

public class SasHost : Terminal
{
    public SasHost()
    {
        TerminalType = TerminalTypes.SasHost;
    }
}
