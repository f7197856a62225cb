// Stand-in for the legacy WELVOLIA common library, read from the stand-in database.
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Bralavia.Business.Common.Adapters.Services;
using Bralavia.Database;
using Dapper;

namespace WELVOLIA.Common
{
    public static class Resource
    {
        /// <summary>The resource store is not part of this project: the key is the text.</summary>
        public static string String(string key) => key;
    }

    public enum SYSTEM_MODE
    {
        CASHLESS = 0,
        TITO = 1,
        MICO2 = 2,
        MICO3 = 3
    }

    public static class Misc
    {
        internal static GeneralParamServices GeneralParams => new GeneralParamServices(new WgdbConnectionAdapter());

        /// <summary>General param Site.SystemMode.</summary>
        public static SYSTEM_MODE SystemMode() =>
            (SYSTEM_MODE)int.Parse(GeneralParams.GetString("Site", "SystemMode", "0"));

        public static bool IsInVenueMode() => GeneralParams.GetBoolean("Venues", "Enabled");
    }

    public static class ValidateFormat
    {
        /// <summary>True when the whole value matches the pattern; no pattern accepts anything.</summary>
        public static bool CheckRegularExpression(string value, string regularExpression)
        {
            return string.IsNullOrEmpty(regularExpression)
                   || Regex.IsMatch(value ?? string.Empty, "^(?:" + regularExpression + ")$");
        }
    }

    public static class PromoGame
    {
        public enum GameType
        {
            Slots = 1,
            VideoPoker = 2,
            Roulette = 3,
            Blackjack = 4,
            Bingo = 5
        }
    }

    public static class CommunicationType
    {
        /// <summary>Whether the SMIB-to-EGM communication type takes a configuration.</summary>
        public static bool CheckIsConfigurable(int id)
        {
            using (var connection = new WgdbConnectionAdapter().Connection())
            {
                return connection.QueryFirstOrDefault<bool>(
                    "select ct_configurable from communication_types where ct_id = @Id", new { Id = id });
            }
        }
    }

    public static class Terminal
    {
        /// <summary>Whether the cashier recorded any movement for the terminal.</summary>
        public static bool TerminalHasMovements(int terminalId)
        {
            using (var connection = new WgdbConnectionAdapter().Connection())
            {
                return connection.ExecuteScalar<bool>(
                    "select exists (select 1 from cashier_movements where cm_terminal_id = @TerminalId)",
                    new { TerminalId = terminalId });
            }
        }
    }

    public static class Accounts
    {
        /// <summary>The account's holder level; 0 (anonymous) for an unknown account.</summary>
        public static int GetAccountHolderLevel(long accountId)
        {
            using (var connection = new WgdbConnectionAdapter().Connection())
            {
                return connection.QueryFirstOrDefault<int?>(
                    "select ac_holder_level from accounts where ac_account_id = @AccountId",
                    new { AccountId = accountId }) ?? 0;
            }
        }
    }

    /// <summary>
    /// Holds a terminal for an account for some minutes (general param
    /// TerminalReservation.ExpirationMinutes).
    /// </summary>
    public static class TerminalReservation
    {
        public enum ReserveTerminalResult
        {
            OK = 0,
            TERMINAL_NOT_FOUND = 1,
            TERMINAL_ALREADY_RESERVED = 2
        }

        public class ReserveTerminalResultData
        {
            public ReserveTerminalResult ErrorCode { get; set; }
        }

        /// <summary>
        /// Runs on the transaction's connection; with none (sqlTrx null) it uses and commits its own.
        /// </summary>
        public static bool Reserve(int terminalId, long accountId, int accountHolderLevel,
                                   out ReserveTerminalResultData result, out int expirationMinutes,
                                   SqlTransaction sqlTrx)
        {
            result = new ReserveTerminalResultData();
            expirationMinutes = int.Parse(Misc.GeneralParams.GetString("TerminalReservation", "ExpirationMinutes", "10"));

            IDbConnection connection = sqlTrx != null ? sqlTrx.Connection : new WgdbConnectionAdapter().Connection();
            try
            {
                var parameters = new { TerminalId = terminalId, AccountId = accountId, Level = accountHolderLevel, Minutes = expirationMinutes };
                if (!connection.ExecuteScalar<bool>("select exists (select 1 from terminals where te_terminal_id = @TerminalId)", parameters, sqlTrx))
                {
                    result.ErrorCode = ReserveTerminalResult.TERMINAL_NOT_FOUND;
                    return false;
                }

                // A reservation whose time is over is replaced; a live one makes the insert a no-op.
                int rows = connection.Execute(
                    @"insert into terminal_reservations (trs_terminal_id, trs_account_id, trs_holder_level, trs_reserved, trs_expiration)
                      select @TerminalId, @AccountId, @Level, now()::timestamp, now()::timestamp + make_interval(mins => @Minutes)
                      on conflict (trs_terminal_id) do update
                      set trs_account_id = excluded.trs_account_id, trs_holder_level = excluded.trs_holder_level,
                          trs_reserved = excluded.trs_reserved, trs_expiration = excluded.trs_expiration
                      where terminal_reservations.trs_expiration <= excluded.trs_reserved",
                    parameters, sqlTrx);
                if (rows == 0)
                {
                    result.ErrorCode = ReserveTerminalResult.TERMINAL_ALREADY_RESERVED;
                    return false;
                }

                return true;
            }
            finally
            {
                if (sqlTrx == null)
                {
                    connection.Dispose();
                }
            }
        }

        /// <summary>Empty for a granted reservation.</summary>
        public static string GetErrorMessage(ReserveTerminalResultData result)
        {
            switch (result.ErrorCode)
            {
                case ReserveTerminalResult.TERMINAL_NOT_FOUND:
                    return "The terminal doesn't exist";
                case ReserveTerminalResult.TERMINAL_ALREADY_RESERVED:
                    return "The terminal is already reserved";
                default:
                    return string.Empty;
            }
        }
    }
}

namespace WELVOLIA.Common.TITO
{
    using WELVOLIA.Common;

    public static class Utils
    {
        public static bool IsMico2() => Misc.SystemMode() == SYSTEM_MODE.MICO2;

        public static bool IsMico3() => Misc.SystemMode() == SYSTEM_MODE.MICO3;
    }

    public static class MoneyCollection
    {
        /// <summary>Whether a collection of the terminal is pending (0) or selected (1).</summary>
        public static bool HasTerminalSelectedOrPendingCollection(int terminalId)
        {
            using (var connection = new WgdbConnectionAdapter().Connection())
            {
                return connection.ExecuteScalar<bool>(
                    "select exists (select 1 from money_collections where mc_terminal_id = @TerminalId and mc_status in (0, 1))",
                    new { TerminalId = terminalId });
            }
        }
    }
}

namespace WELVOLIA.CommonA
{
    using WELVOLIA.Common;

    public static class CashierInfo
    {
        public static bool IsFloorDualCurrencyEnabled() => Misc.GeneralParams.GetBoolean("FloorDualCurrency", "Enabled");
    }

    public static class CurrencyExchange
    {
        /// <summary>The currencies the floor accepts, column CE_CURRENCY_ISO_CODE.</summary>
        public static void GetFloorDualCurrenciesForCombo(out DataTable currencies)
        {
            currencies = new DataTable();
            using (var connection = new WgdbConnectionAdapter().Connection())
            using (var reader = connection.ExecuteReader(
                       "select ce_currency_iso_code as \"CE_CURRENCY_ISO_CODE\", ce_description as \"CE_DESCRIPTION\" from currency_exchange where ce_floor_enabled order by ce_currency_iso_code"))
            {
                currencies.Load(reader);
            }
        }
    }
}
