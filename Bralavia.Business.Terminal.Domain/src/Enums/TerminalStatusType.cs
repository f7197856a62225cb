/*
 * Terminal states; ACTIVE is 0, so an unassigned Status reads as ACTIVE.
 */
namespace Bralavia.Business.Terminal.Domain.Enums
{
    public enum TerminalStatusType
    {
        ACTIVE = 0,
        OUT_OF_SERVICE = 1,
        RETIRED = 2,
        NOT_INSTALED = 3
    }
}
