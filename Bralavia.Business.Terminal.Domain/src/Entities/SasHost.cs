/*
 * A concrete terminal whose constructor tags it as the SasHost terminal type.
 */
using Bralavia.Business.Terminal.Domain.Enums;

namespace Bralavia.Business.Terminal.Domain.Entities
{
    public class SasHost:Terminal
    {
        public SasHost()
        {
            TerminalType = TerminalTypes.SasHost;
        }
    }
}
