namespace Bralavia.Business.Terminals.Domain.Enums;

public enum TerminalTypes
{
    /// <summary>
    /// Negative values are markers, not real kinds: -2 not assigned, -1 unknown.
    /// </summary>
    ExternalNotAssigned = -2,
    Unknown = -1,

    /// <summary>
    /// Terminal: WIN
    /// </summary>
    Win = 1,

    /// <summary>
    /// Terminal: T3GS
    /// </summary>
    T3gs = 3,

    /// <summary>
    /// Terminal: SAS-HOST
    /// </summary>
    SasHost = 5,

    /// <summary>
    /// TITO for site
    /// </summary>
    Site = 100,

    /// <summary>
    /// TITO for site jackpot
    /// </summary>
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

    TerminalDraw = 113,
}
