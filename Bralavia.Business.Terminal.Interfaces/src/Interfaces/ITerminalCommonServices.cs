using System;
using System.Collections.Generic;

namespace Bralavia.Business.Terminal.Interfaces.Interfaces
{
    /// <summary>
    /// System modes, catalogs and checks the terminal rules need from the rest of the platform.
    /// </summary>
    public interface ITerminalCommonServices
    {
        int SystemMode();

        bool IsMico3();

        bool IsMico2();

        bool IsTITOBehaviour();

        /// <summary>
        /// Contract type names by id.
        /// </summary>
        Dictionary<int, string> GetContractTypes();

        /// <summary>
        /// Multi-seat machine type names by id.
        /// </summary>
        Dictionary<int, string> GetMultiSeatMachineTypes();

        bool SetTerminalStatusFlagMachine(int terminal_id, int machine_status);

        bool IsValidGameType(int gameType);

        bool IsGamingHallModeEnabled();

        bool HasPendingCollection(int TerminalId);

        DateTime TodayOpening();

        bool IsColJuegosEnabled();

        bool CheckRegularExpression(string Value, string RegularExpression);

        bool TerminalHasMovements(int TerminalId);

        bool IsInVenueMode();

        bool CheckIsConfigurable(int Id);

        bool IsFloorDualCurrencyEnabled();

        bool IsIsoCodeValid(string isoCode);
    }
}
