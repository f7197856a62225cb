// Stand-in for the host's SQL Server connection adapter (Bralavia.Database): connections to the
// PostgreSQL stand-in database that stubs/db/pg.sh starts.
using System;
using System.Data;
using Bralavia.Core.Interfaces;
using Npgsql;

namespace Bralavia.Database
{
    /// <summary>
    /// Opens connections to the database named by the BACKEND_DB environment variable, by default
    /// the local cluster on the port BACKEND_PG_PORT (55432).
    /// </summary>
    public class WgdbConnectionAdapter : IWgdbConnectionAdapter
    {
        private readonly string _connectionString;

        public WgdbConnectionAdapter()
        {
            _connectionString = Environment.GetEnvironmentVariable("BACKEND_DB");
            if (string.IsNullOrEmpty(_connectionString))
            {
                string port = Environment.GetEnvironmentVariable("BACKEND_PG_PORT");
                _connectionString = "Host=127.0.0.1;Port=" + (string.IsNullOrEmpty(port) ? "55432" : port)
                                    + ";Username=postgres;Database=backend";
            }
        }

        /// <summary>An open connection whose commands take the module's T-SQL.</summary>
        public IDbConnection Connection()
        {
            var connection = new TSqlConnection(new NpgsqlConnection(_connectionString));
            connection.Open();
            return connection;
        }
    }
}
