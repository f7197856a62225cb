// Stand-in for the legacy Bralavia.Database, .Logger, .CommonExtended and .Constants.Legacy libraries.
using System;
using System.Data.SqlClient;
using Bralavia.Core.Adapters.Interfaces;
using Dapper;
using WELVOLIA.Common;

namespace Bralavia.Database
{
    public static class WGDB
    {
        /// <summary>The database clock.</summary>
        public static DateTime Now
        {
            get
            {
                using (var connection = new WgdbConnectionAdapter().Connection())
                {
                    return connection.ExecuteScalar<DateTime>("select now()::timestamp");
                }
            }
        }
    }

    /// <summary>
    /// A legacy transaction. The stand-in database has no SQL Server transaction to give, so
    /// SqlTransaction is null and the legacy calls handed it use their own connection.
    /// </summary>
    public sealed class DB_TRX : IDisposable
    {
        public SqlTransaction SqlTransaction => null;

        public void Commit()
        {
        }

        public void Rollback()
        {
        }

        public void Dispose()
        {
        }
    }

    public static class Misc_Database
    {
        /// <summary>
        /// Start of the current gaming day: today at general param GamingDay.OpeningHour, or
        /// yesterday at that hour when it has not come yet.
        /// </summary>
        public static DateTime TodayOpening()
        {
            DateTime now = WGDB.Now;
            DateTime opening = now.Date.AddHours(int.Parse(Misc.GeneralParams.GetString("GamingDay", "OpeningHour", "0")));
            return opening > now ? opening.AddDays(-1) : opening;
        }
    }
}

namespace Bralavia.Logger
{
    /// <summary>Writes the log to the console (standard error).</summary>
    public class ConsoleLogger : ILogger
    {
        public void Error(string message) => Console.Error.WriteLine(DateTime.Now.ToString("s") + " ERROR " + message);

        public void Exception(Exception exception) => Error(exception.ToString());
    }

    public static class Log
    {
        public static ILogger GetLogger() => new ConsoleLogger();
    }
}

namespace Bralavia.CommonExtended
{
    public static class Misc
    {
        public static bool IsGamingHallModeEnabled() => WELVOLIA.Common.Misc.GeneralParams.GetBoolean("GamingHall", "Enabled");

        public static bool IsColJuegosEnabled() => WELVOLIA.Common.Misc.GeneralParams.GetBoolean("Interface.Coljuegos", "Enabled");
    }

    /// <summary>The resource store is not part of this project, so there is nothing to load.</summary>
    public static class ResourceService
    {
        public static void Init()
        {
        }
    }
}

namespace Bralavia.Constants.Legacy
{
    /// <summary>Catalog types, the ci_catalog_type of catalog_items.</summary>
    public enum CatalogSystemType
    {
        Contracts = 1,
        MultiSeatMachineType = 2
    }
}
