/*
 * Explicit, non-contiguous codes for terminal kinds; the negative values mark unknown or
 * unassigned ones.
 */
namespace Bralavia.Business.Terminal.Domain.Enums
{
    public enum TerminalTypes
    {
        /// <summary>
        /// No member equals 0, so an unassigned field of this type matches no name.
        /// </summary>
        ExternalNotAssigned = -2,
        Unknown = -1,
        Win = 1,
        T3gs = 3,
        SasHost = 5,
        Site = 100,
        SiteJackpot = 101,
        MobileBank = 102,
        MobileBankImb = 103,
        IStats = 104,
        Promobox = 105,
        CashdeskDraw = 106,
        GamingTableSeat = 107,
        Offline = 108,
        GameGateway = 109,
        PariPlay = 110,
        CashdeskDrawTable = 111,
        WinUp = 112,
        TerminalDraw = 113
    }
}
