/*
 * Looks up terminals and their current play sessions in the database with Dapper, either by
 * numeric id or external id, or by a terminals column named by the caller whose value is compared
 * as text. Each public method gets its own connection from the base class adapter and begins a
 * transaction only so it can pass one to the query. Nothing is committed, and the reader,
 * transaction and connection are disposed in reverse order as the using blocks close. Private
 * helpers build the SQL text, and the execute helpers return open readers that must be read inside
 * those blocks. Existence checks log errors and return false, while session lookups log errors and
 * rethrow.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Dapper;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Core.Adapters.DataAccess;
using Bralavia.Core.Adapters.Interfaces;
using Bralavia.Core.Interfaces;
namespace Bralavia.Business.Terminal.Adapters.Repositories
{
    public class PlaySessionRepository : Repository, IPlaySessionRepository
    {
        /// <summary>
        /// Written to in every catch block, just before the method returns false or rethrows.
        /// </summary>
        private readonly ILogger _logger;

        public PlaySessionRepository(IWgdbConnectionAdapter connection, ILogger logger) : base(connection)
        {
            _logger = logger;
        }

        /// <summary>
        /// True when any terminal row matches either te_terminal_id or te_external_id. Because of
        /// the OR, a caller with an unknown id still gets true for a known external name, and the
        /// reverse. Only the first row is read.
        /// </summary>
        public bool GetTerminalExists(long terminalId, string terminalName)
        {
            try
            {
                using (IDbConnection sqlConnection = Connection.Connection())
                {
                    using (IDbTransaction tr = sqlConnection.BeginTransaction())
                    {
                        // The nested usings dispose the reader first, then the transaction, then
                        // the connection.
                        using (IDataReader reader = GetTerminalExecute( terminalId, terminalName, tr))
                        {
                            if (!reader.Read())
                            {
                                return false;
                            }

                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Connection or query failures also come back as false, so a caller cannot tell
                // "no such terminal" from "lookup failed".
                _logger.Exception(e);
                return false;
            }
        }
        
        /// <summary>
        /// Returns a filled DTO for the first row of the TOP 1 query, or null when no row matches.
        /// Errors are logged and rethrown.
        /// </summary>
        public CurrentPlaySessionRepositoryDto GetCurrentPlaySession(long terminalId, string terminalName)
        {
            var dto = new CurrentPlaySessionRepositoryDto();
            try
            {
                using (IDbConnection sqlConnection = Connection.Connection())
                {
                    using (IDbTransaction tr = sqlConnection.BeginTransaction())
                    {
                        using (IDataReader reader = GetCurrentPlaySessionExecute( terminalId, terminalName, tr))
                        {
                            if (reader.Read())
                            {
                                // The direct casts need the column types to line up. For example,
                                // PLAY_SESSION_ID must arrive as a bigint to unbox as long, and a
                                // DBNull in any of these columns throws InvalidCastException,
                                // which the catch logs and rethrows.
                                dto.PlaySessionId = (long)reader["PLAY_SESSION_ID"];
                                dto.AccountId = (long)reader["ACCOUNT_ID"];
                                dto.Provider = (string)reader["PROVIDER_ID"];
                                // AREA_NAME is not wrapped in ISNULL and comes through LEFT JOINs.
                                // Convert.ToString turns a DBNull there into an empty string.
                                dto.Area = Convert.ToString(reader["AREA_NAME"]);
                                dto.Bank = Convert.ToString(reader["BANK_NAME"]);
                                // The query already replaces a null te_position with 0, so this
                                // cast only depends on the column being an int.
                                dto.Position = (int)reader["BANK_POSITION"];
                                dto.FloorId = (string)reader["FLOOR_ID"];
                            }
                            else
                            {
                                // With no matching row the result is null, not an empty DTO.
                                dto = null;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Exception(e);
                throw;
            }

            return dto;
        }

        /// <summary>
        /// Matches on the terminals column named by field, which comes from the caller's fixed
        /// map; the value is compared as text. Failures are logged and reported as false, as in
        /// the id-or-name lookup.
        /// </summary>
        public bool GetTerminalExists(string field, string value)
        {
            try
            {
                using (IDbConnection sqlConnection = Connection.Connection())
                using (IDbTransaction tr = sqlConnection.BeginTransaction())
                {
                    // COUNT(*) is returned as a scalar and anything above 0 counts as existing.
                    // For example, if two terminals share the value, the count is 2 and the result
                    // is true.
                    return tr.Connection.ExecuteScalar<int>(GetTerminalsByFieldQuery(field), new { Value = value }, transaction: tr) > 0;
                }
            }
            catch (Exception e)
            {
                _logger.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// The current play session of every terminal whose column named by field holds value.
        /// </summary>
        public IEnumerable<CurrentPlaySessionRepositoryDto> GetCurrentPlaySessions(string field, string value)
        {
            try
            {
                using (IDbConnection sqlConnection = Connection.Connection())
                using (IDbTransaction tr = sqlConnection.BeginTransaction())
                {
                    // Dapper maps the column aliases from GetCurrentPlaySessionsQuery onto the DTO
                    // properties by name. ToList reads every row before the transaction and
                    // connection are disposed. When nothing matches, the result is an empty list.
                    return tr.Connection.Query<CurrentPlaySessionRepositoryDto>(GetCurrentPlaySessionsQuery(field), new { Value = value }, transaction: tr).ToList();
                }
            }
            catch (Exception e)
            {
                _logger.Exception(e);
                throw;
            }
        }

        private string GetTerminalsByFieldQuery(string field)
        {
            // Casting the column to varchar(50) lets numeric and text columns be compared with the
            // string parameter. For example, field te_terminal_id with value "42" counts terminal
            // 42.
            return $" SELECT COUNT(*) FROM terminals WHERE CAST({field} AS varchar(50)) = @Value ";
        }

        /// <summary>
        /// Starts from terminals and inner-joins play_sessions on the terminal's current session
        /// id. So each matched terminal gives at most one row, and terminals with no current
        /// session give none.
        /// </summary>
        private string GetCurrentPlaySessionsQuery(string field)
        {
            var sb = new StringBuilder();
            sb.AppendLine(" SELECT   ps_play_session_id AS PlaySessionId,                               ");
            sb.AppendLine("          ps_account_id AS AccountId,                                        ");
            sb.AppendLine("          te_provider_id AS Provider,                                        ");
            sb.AppendLine("          ar_name AS Area,                                                   ");
            // Missing bank data becomes fixed defaults: bank name '---', position 0 and floor id
            // ''.
            sb.AppendLine("          ISNULL(bk_name,'---') AS Bank,                                     ");
            sb.AppendLine("          ISNULL(te_position,0) AS Position,                                 ");
            sb.AppendLine("          ISNULL(te_floor_id,'') AS FloorId                                  ");
            sb.AppendLine(" FROM     terminals                                                          ");
            sb.AppendLine("     INNER JOIN play_sessions on ps_play_session_id = te_current_play_session_id ");
            sb.AppendLine("     LEFT JOIN banks on te_bank_id = bk_bank_id                              ");
            sb.AppendLine("     LEFT JOIN areas on bk_area_id = ar_area_id                              ");
            sb.AppendLine($"     WHERE  CAST({field} AS varchar(50)) = @Value                           ");
            return sb.ToString();
        }

        /// <summary>
        /// Joins from play_sessions by ps_terminal_id, so a terminal with several sessions gives
        /// several rows. The filter only requires the terminal to have some current session. TOP 1
        /// with the descending order then keeps the highest ps_play_session_id among those rows.
        /// </summary>
        private string GetCurrentPlaySessionQuery()
        {
            var sb = new StringBuilder();
            sb.AppendLine(" SELECT TOP 1                                                                ");
            sb.AppendLine("          ps_play_session_id PLAY_SESSION_ID,                                ");
            sb.AppendLine("          ps_account_id ACCOUNT_ID,                                          ");
            sb.AppendLine("          te_provider_id PROVIDER_ID,                                        ");
            sb.AppendLine("          ar_name AREA_NAME,                                                 ");
            sb.AppendLine("          ISNULL(bk_name,'---')  BANK_NAME,                                  ");
            sb.AppendLine("          ISNULL(te_position,0) BANK_POSITION,                               ");
            sb.AppendLine("          ISNULL(te_floor_id,'')  FLOOR_ID                                   ");
            sb.AppendLine(" FROM     play_sessions                                                      ");
            sb.AppendLine("     INNER JOIN terminals  on ps_terminal_id = te_terminal_id                ");
            // A null te_bank_id is compared as 0.
            sb.AppendLine("     LEFT JOIN banks on ISNULL(te_bank_id, 0) = bk_bank_id                   ");
            sb.AppendLine("     LEFT JOIN areas on bk_area_id = ar_area_id                              ");
            sb.AppendLine("     LEFT JOIN venues on ar_venue_id = ve_venue_id                           ");
            sb.AppendLine("     WHERE  (te_terminal_id = @TerminalId   OR te_external_id=@TerminalName) ");
            sb.AppendLine("       AND  te_current_play_session_id is not NULL                           ");
            sb.AppendLine("     ORDER BY  ps_play_session_id desc                                       ");
            return sb.ToString();
        }
        
        /// <summary>
        /// Selects terminal ids matching either identifier. GetTerminalExists only checks whether a
        /// first row exists.
        /// </summary>
        private string GetTerminalQuery()
        {
            var sb = new StringBuilder();
            sb.AppendLine(" SELECT te_terminal_id                                                     ");
            sb.AppendLine("     FROM terminals                                                        ");
            sb.AppendLine("     WHERE  te_terminal_id = @TerminalId OR te_external_id=@TerminalName ");
            return sb.ToString();
        }

        /// <summary>
        /// Returns a reader that is still open on the transaction's connection. The caller must
        /// read and dispose it before the transaction ends.
        /// </summary>
        private IDataReader GetCurrentPlaySessionExecute(long terminalId, string terminalName, IDbTransaction tr)
        {
            return tr.Connection.ExecuteReader(GetCurrentPlaySessionQuery(), new {TerminalId = terminalId, TerminalName= terminalName}, transaction: tr);
        }
        
        private IDataReader GetTerminalExecute(long terminalId, string terminalName, IDbTransaction tr)
        {
            return tr.Connection.ExecuteReader(GetTerminalQuery(), new {TerminalId = terminalId, TerminalName= terminalName}, transaction: tr);
        }
    }
}
