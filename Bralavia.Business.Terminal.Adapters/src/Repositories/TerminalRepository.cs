/*
 * Reads and writes rows of the TERMINALS table through Dapper, and answers existence and lookup
 * questions about providers, models, platforms, boards, banks, game types, vendors and play
 * sessions. The terminal methods take an optional transaction. With none, they open their own
 * connection and transaction from the base Repository's Connection adapter, and commit only after
 * a write has passed its checks. With one, they run on that transaction's connection and leave
 * committing to the caller. SQL text is built on each call: list and single reads combine a select
 * shaped by the criteria's option with the WHERE text from its filter. Methods with a try block
 * log each failure and rethrow it, except the duplicate-key case, which is turned into
 * DuplicatedKeyException.
 */
#region Using

using Dapper;
using Bralavia.Business.Terminal.Filters.Filters;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Core.Adapters.DataAccess;
using Bralavia.Core.Adapters.Interfaces;
using Bralavia.Core.Infrastructure.Exceptions;
using Bralavia.Core.Interfaces;
using Bralavia.Core.Interfaces.Filters;
using Bralavia.Terminals.Application.BusinessLayer.Terminals.Dtos;
using Bralavia.Terminals.Application.Controllers.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using WELVOLIA.Common;

#endregion

namespace Bralavia.Business.Terminal.Adapters.Repositories
{
    /// <summary>
    /// <see cref="ITerminalRepository"/>
    /// </summary>
    public class TerminalRepository : Repository, ITerminalRepository
    {
        /// <summary>
        /// <see cref="ILogger"/>
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// <see cref="ITerminalsController"/>
        /// </summary>
        private readonly ITerminalsController _terminalsController;

        /// <summary>
        /// Create a new instance of <see cref="TerminalRepository"/>.
        /// </summary>
        /// <param name="connection">The <see cref="IWgdbConnectionAdapter"/> to connect to database.</param>
        /// <param name="logger">The <see cref="ILogger"/> required implementation.</param>
        /// <param name="terminalsController">The <see cref="ITerminalsController"/> required implementation.</param>
        public TerminalRepository(IWgdbConnectionAdapter connection, ILogger logger, ITerminalsController terminalsController)
                : base(connection)
        {
            // Used by each general catch block below to record an exception just before it is
            // rethrown, so failures are logged here even when a caller also handles them.
            _logger = logger;
            // Only ChangeTerminal uses this. It reaches TerminalBusinessLogic.CloneTerminal,
            // passing the transaction so the cloning takes part in the same unit of work as the
            // caller.
            _terminalsController = terminalsController;
        }


        #region ITerminalRepository Implementation

        /// <summary>
        /// <see cref="ITerminalRepository.GetTerminalList(ICriteria{IFilter, IOption}, IDbTransaction)"/>
        /// </summary>
        public IEnumerable<TerminalRepositoryDto> GetTerminalList(
                        ICriteria<IFilter, IOption> criteria,
                        IDbTransaction trx = null)
        {
            IEnumerable<TerminalRepositoryDto> result = default;
            // The SQL is built before the try block, so an exception while building it, such as a
            // null criteria, reaches the caller without being logged here.
            string sqlToGetData = GetTerminalListSql(criteria);

            try
            {
                // With no caller transaction, a connection and transaction are opened just for
                // this read and disposed when the using blocks end. Commit is never called, since
                // nothing is written.
                if (trx == null)
                {
                    using (IDbConnection conn = Connection.Connection())
                    using (IDbTransaction tr = conn.BeginTransaction())
                    {
                        // The criteria goes along with the finished SQL because its Filter object
                        // also supplies the values for the @ parameters named in the WHERE text.
                        result = GetTerminalListQuery(criteria, sqlToGetData, tr);
                    }
                }
                else
                {
                    // On a caller's transaction the query runs on tr.Connection, so that
                    // connection must already be usable, and the caller keeps ownership of both
                    // connection and transaction.
                    result = GetTerminalListQuery(criteria, sqlToGetData, trx);
                }
            }
            catch (Exception ex)
            {
                // throw; rethrows the same exception object, so the caller still sees the original
                // type and stack trace after it has been logged.
                _logger.Exception(ex);
                throw;
            }

            // Dapper gives an empty sequence, not null, when no row matches the filter.
            return result;
        }

        /// <summary>
        /// Get a list of terminal filtered by criteria <paramref name="criteria"/> and <paramref name="sqlToGetData"/>
        /// </summary>
        /// <param name="criteria">The specified <see cref="ICriteria{IFilter, IOption}"/>.</param>
        /// <param name="sqlToGetData">Complete sql query with filters to get list of terminals.</param>
        /// <param name="tr">Specified database transaction.</param>
        /// <returns>A <see cref="IEnumerable{TerminalRepositoryDto}"/></returns>
        private static IEnumerable<TerminalRepositoryDto> GetTerminalListQuery(
                                            ICriteria<IFilter, IOption> criteria,
                                            string sqlToGetData,
                                            IDbTransaction tr)
        {
            // buffered: true reads every row into a list before returning. Without it the sequence
            // would be read lazily, after GetTerminalList's using blocks had already disposed the
            // connection.
            return tr.Connection.Query<TerminalRepositoryDto>(
                    sqlToGetData,
                    criteria.Filter,
                    transaction: tr,
                    buffered: true);
        }

        /// <summary>
        /// <see cref="ITerminalRepository.InsertTerminal(TerminalRepositoryDto, IDbTransaction)"/>
        /// </summary>
        public bool InsertTerminal(TerminalRepositoryDto terminal, IDbTransaction trx = null)
        {
            try
            {
                // Owning the transaction is what lets this path treat zero affected rows as a
                // failure and commit only after both statements of the insert batch have run.
                if (trx == null)
                {
                    using (IDbConnection conn = Connection.Connection())
                    using (IDbTransaction tr = conn.BeginTransaction())
                    {
                        // A zero count from the INSERT plus UPDATE batch raises
                        // NonExistingKeyException carrying ExternalRequestId. The general catch
                        // below logs it, and the transaction is disposed without Commit.
                        if (InsertTerminalExecute(terminal, tr) == 0)
                        { throw new NonExistingKeyException(terminal.ExternalRequestId); }
                        tr.Commit();
                    }
                }
                else
                {
                    // On a caller's transaction the affected-row count is not checked and nothing
                    // is committed here; committing or rolling back is left to the caller.
                    InsertTerminalExecute(terminal, trx);
                }
            }
            catch (SqlException ex) when (ex.Number == 2601)
            {
                throw new DuplicatedKeyException(
                      $"ExternalId={terminal.ExternalId}, Name={terminal.Name}, ExternalRequestId={terminal.ExternalRequestId}");
            }
            catch (Exception ex)
            {
                _logger.Exception(ex);
                throw;
            }

            // The method either returns true or throws; a failed insert never shows up as false.
            return true;
        }

        /// <summary>
        /// Dapper binds each @ name in the insert text to the same-named property of the terminal
        /// DTO. Renaming either the property or the parameter breaks that match.
        /// </summary>
        private int InsertTerminalExecute(TerminalRepositoryDto terminal, IDbTransaction tr)
        {
            return tr.Connection.Execute(InsertTerminalQuery(), terminal, transaction: tr);
        }

        /// <summary>
        /// <see cref="ITerminalRepository.DeleteTerminal(string, IDbTransaction)"/>
        /// </summary>
        public bool DeleteTerminal(string name, IDbTransaction trx = null)
        {
            // Matches on te_name, so every terminal row with that name is removed, not just one.
            const string sqlToRemove = "delete from terminals where te_name = @Name";

            int rowsEffected = 0;

            try
            {
                if (trx == null)
                {
                    using (IDbConnection conn = Connection.Connection())
                    using (IDbTransaction tr = conn.BeginTransaction())
                    {
                        // The affected-row count is kept here and turned into the boolean result
                        // once the using blocks have ended.
                        rowsEffected = DeleteTerminalExecute(name, sqlToRemove, tr);
                        // Commits even when no row matched. A name that matched nothing shows up
                        // only as a false return, not as an exception.
                        tr.Commit();
                    }
                }
                else
                {
                    // With a caller's transaction the delete is only executed; committing it is
                    // the caller's choice.
                    rowsEffected = DeleteTerminalExecute(name, sqlToRemove, trx);
                }
            }
            catch (Exception ex)
            {
                _logger.Exception(ex);
                throw;
            }

            // True when at least one row was deleted; for example, a name shared by two terminals
            // gives a count of 2 and true.
            return rowsEffected > 0;
        }

        private static int DeleteTerminalExecute(string name, string sql, IDbTransaction tr)
        {
            // The anonymous object exists only to bind the name to @Name in the delete text.
            return tr.Connection.Execute(sql, new { Name = name }, transaction: tr);
        }

        #endregion

        #region Repository Private Methods

        /// <summary>
        /// Return sql query with filters included to get data.
        /// </summary>
        /// <param name="criteria">The specified <see cref="ICriteria{IFilter, IOption}"/>.</param>
        /// <returns>A string that contains query to filter result.</returns>
        private static string GetTerminalListSql(ICriteria<IFilter, IOption> criteria)
        {
            // Starts from the select text that GetSelectTextWrapped shapes with the option, then
            // appends the filter's WHERE text after it.
            var sqlToGetData = new StringBuilder(GetSelectTextWrapped(criteria.Option));
            // A null filter appends nothing and gives the unfiltered select. The same filter
            // object later supplies the parameter values, so the names in BuildWhereCondition have
            // to match its properties.
            sqlToGetData.Append(criteria.Filter?.BuildWhereCondition());

            return sqlToGetData.ToString();
        }

        /// <summary>
        /// <see cref="ITerminalRepository.GetTerminalById(ICriteria{IFilter, IOption}, IDbTransaction)"/>
        /// </summary>
        public TerminalRepositoryDto GetTerminalById(
                                        ICriteria<IFilter, IOption> criteria,
                                        IDbTransaction trx = null)
        {
            TerminalRepositoryDto result = default;
            // Reuses the list SQL and filter; the difference from GetTerminalList is only that a
            // single row is mapped.
            string sqlToGetData = GetTerminalListSql(criteria);

            try
            {
                if (trx == null)
                {
                    using (IDbConnection conn = Connection.Connection())
                    using (IDbTransaction tr = conn.BeginTransaction())
                    {
                        // Read only, so the transaction opened here is disposed without Commit.
                        result = GetTerminalByIdQuery(criteria, sqlToGetData, tr);
                    }
                }
                else
                {
                    // On a caller's transaction the read sees whatever that transaction has
                    // already written but not yet committed.
                    result = GetTerminalByIdQuery(criteria, sqlToGetData, trx);
                }
            }
            catch (Exception ex)
            {
                _logger.Exception(ex);
                throw;
            }

            // Null when no row matched the filter.
            return result;
        }

        /// <summary>
        /// Get a Terminal filtered by criteria <paramref name="criteria"/> and <paramref name="sqlToGetData"/>
        /// </summary>
        /// <param name="criteria">The specified <see cref="ICriteria{IFilter, IOption}"/>.</param>
        /// <param name="sqlToGetData">Complete sql query with filters to get the terminal.</param>
        /// <param name="tr">Specified database transaction.</param>
        /// <returns>A <see cref="TerminalRepositoryDto"/></returns>
        private static TerminalRepositoryDto GetTerminalByIdQuery(
                                            ICriteria<IFilter, IOption> criteria,
                                            string sqlToGetData,
                                            IDbTransaction tr)
        {
            // QueryFirstOrDefault maps the first row and gives null for an empty result. Any
            // further rows that match are ignored.
            return tr.Connection.QueryFirstOrDefault<TerminalRepositoryDto>(
                    sqlToGetData,
                    criteria.Filter,
                    transaction: tr);
        }

        /// <summary>
        /// <see cref="ITerminalRepository.UpdateTerminal(TerminalRepositoryDto, IDbTransaction)"/>
        /// </summary>
        public bool UpdateTerminal(TerminalRepositoryDto terminal, IDbTransaction trx = null)
        {
            try
            {
                if (trx == null)
                {
                    using (IDbConnection conn = Connection.Connection())
                    using (IDbTransaction tr = conn.BeginTransaction())
                    {
                        // A zero count from Execute raises NonExistingKeyException with
                        // ExternalRequestId. The general catch logs it, and without Commit the
                        // rename and update are not kept.
                        if (UpdateTerminalExecute(terminal, tr) == 0)
                        { throw new NonExistingKeyException(terminal.ExternalRequestId); }
                        tr.Commit();
                    }
                }
                else
                {
                    // With a caller's transaction the count is not checked and the caller decides
                    // whether to commit.
                    UpdateTerminalExecute(terminal, trx);
                }
            }
            catch (SqlException ex) when (ex.Number == 2601)
            {
                throw new DuplicatedKeyException(
                      $"ExternalId={terminal.ExternalId}, Name={terminal.Name}, ExternalRequestId={terminal.ExternalRequestId}");
            }
            catch (Exception ex)
            {
                _logger.Exception(ex);
                throw;
            }

            return true;
        }

        /// <summary>
        /// <see cref="ITerminalRepository.ChangeTerminal(TerminalRequestDto, IDbTransaction)"/>
        /// </summary>
        public bool ChangeTerminal(TerminalRequestDto terminal, IDbTransaction trx = null)
        {
            try
            {
                if (trx == null)
                {
                    using (IDbConnection conn = Connection.Connection())
                    using (IDbTransaction tr = conn.BeginTransaction())
                    {
                        // Cloning is done by the controller's TerminalBusinessLogic on this
                        // transaction. A false result is reported as NonExistingKeyException for
                        // the request id, and the transaction is left uncommitted.
                        if (!_terminalsController.TerminalBusinessLogic.CloneTerminal(terminal, tr))
                        { throw new NonExistingKeyException(terminal.ExternalRequestId); }
                        tr.Commit();
                    }
                }
                else
                {
                    // With a caller's transaction the boolean from CloneTerminal is not looked at,
                    // so true is returned unless the call throws.
                    _terminalsController.TerminalBusinessLogic.CloneTerminal(terminal, trx);
                }
            }
            catch (SqlException ex) when (ex.Number == 2601)
            {
                // A 2601 SqlException raised inside CloneTerminal is mapped here, so duplicates
                // from cloning surface the same way as those from InsertTerminal.
                throw new DuplicatedKeyException(
                      $"ExternalId={terminal.ExternalId}, Name={terminal.Name}, ExternalRequestId={terminal.ExternalRequestId}");
            }
            catch (Exception ex)
            {
                _logger.Exception(ex);
                throw;
            }

            return true;
        }


        private int UpdateTerminalExecute(TerminalRepositoryDto terminal, IDbTransaction tr)
        {
            // A TerminalType or Status equal to int.MinValue leaves that column out of the SET
            // list, so the stored value stays unchanged. For example, Status = int.MinValue with
            // TerminalType = 3 writes te_terminal_type but not te_status.
            return tr.Connection.Execute(UpdateTerminalQuery(terminal.TerminalType == int.MinValue, terminal.Status == int.MinValue), terminal, transaction: tr);
        }

        /// <summary>
        /// <see cref="ITerminalRepository.UpdateExternalRequestIdTerminal(TerminalRepositoryDto, IDbTransaction)"/>
        /// </summary>
        public bool UpdateExternalRequestIdTerminal(TerminalRepositoryDto terminal, IDbTransaction trx = null)
        {
            int result = 0;

            try
            {
                if (trx == null)
                {
                    using (IDbConnection conn = Connection.Connection())
                    using (IDbTransaction tr = conn.BeginTransaction())
                    {
                        // The DTO's Id selects the row and its ExternalRequestId is the new value
                        // written into it.
                        result = UpdateExternalRequestIdExecute(terminal, tr);
                        if (result == 0)
                        {
                            // Zero rows means no terminal had this Id. This exception carries no
                            // key value, unlike the ones in the insert and update methods.
                            throw new NonExistingKeyException();
                        }
                        tr.Commit();
                    }
                }
                else
                {
                    // On a caller's transaction zero rows is not an error; the count simply
                    // becomes the boolean result.
                    result = UpdateExternalRequestIdExecute(terminal, trx);
                }
            }
            catch (Exception ex)
            {
                _logger.Exception(ex);
                throw;
            }

            // False can only come back from the caller-transaction path, because the
            // own-transaction path throws on zero rows.
            return result > 0;
        }

        private int UpdateExternalRequestIdExecute(TerminalRepositoryDto terminal, IDbTransaction tr)
        {
            // Execute returns the number of rows whose TE_TERMINAL_ID equals the DTO's Id.
            return tr.Connection.Execute(UpdateExternalRequestIdTerminalQuery(), terminal, transaction: tr);
        }

        #endregion

        #region SQL Queries

        /// <summary>
        /// Builds a two-statement batch: the INSERT of the new terminal, then an UPDATE that points
        /// the new row's master id at its own id.
        /// </summary>
        private string InsertTerminalQuery()
        {
            var strSql = new StringBuilder();
            // The column list lines up one-to-one with the VALUES list below, so adding or moving
            // a column means adding or moving its value at the same position.
            strSql.AppendLine(" INSERT INTO   TERMINALS                      ");
            strSql.AppendLine("             ( TE_BASE_NAME                   ");
            strSql.AppendLine("              ,TE_EXTERNAL_REQUEST_ID         ");
            strSql.AppendLine("              ,TE_EXTERNAL_ID                 ");
            strSql.AppendLine("              ,TE_MASTER_ID                   ");
            strSql.AppendLine("              ,TE_CREATION_DATE               ");
            strSql.AppendLine("              ,TE_TERMINAL_TYPE               ");
            strSql.AppendLine("              ,TE_TYPE                        ");
            strSql.AppendLine("              ,TE_BLOCKED                     ");
            strSql.AppendLine("              ,TE_PROVIDER_ID                 ");
            strSql.AppendLine("              ,TE_STATUS                      ");
            strSql.AppendLine("              ,TE_ISO_CODE                    ");
            strSql.AppendLine("              ,TE_VENDOR_ID                   ");
            strSql.AppendLine("              ,TE_VEN_ID                      ");
            strSql.AppendLine("              ,TE_DENOMINATION                ");
            strSql.AppendLine("              ,TE_PROGRAM                     ");
            strSql.AppendLine("              ,TE_REGISTRATION_CODE           ");
            strSql.AppendLine("              ,TE_THEORETICAL_PAYOUT          ");
            strSql.AppendLine("              ,TE_BANK_ID                     ");
            strSql.AppendLine("              ,TE_FLOOR_ID                    ");
            strSql.AppendLine("              ,TE_SERIAL_NUMBER               ");
            strSql.AppendLine("              ,TE_CABINET_TYPE                ");
            strSql.AppendLine("              ,TE_JACKPOT_CONTRIBUTION_PCT    ");
            strSql.AppendLine("              ,TE_CONTRACT_TYPE               ");
            strSql.AppendLine("              ,TE_CONTRACT_ID                 ");
            strSql.AppendLine("              ,TE_ORDER_NUMBER                ");
            strSql.AppendLine("              ,TE_MACHINE_ID                  ");
            strSql.AppendLine("              ,TE_POSITION                    ");
            strSql.AppendLine("              ,TE_TOP_AWARD                   ");
            strSql.AppendLine("              ,TE_MAX_BET                     ");
            strSql.AppendLine("              ,TE_NUMBER_LINES                ");
            strSql.AppendLine("              ,TE_GAME_THEME                  ");
            strSql.AppendLine("              ,TE_ALLOWED_CASHABLE_EMISSION   ");
            strSql.AppendLine("              ,TE_ALLOWED_PROMO_EMISSION      ");
            strSql.AppendLine("              ,TE_ALLOWED_REDEMPTION          ");
            strSql.AppendLine("              ,TE_MAX_ALLOWED_TI              ");
            strSql.AppendLine("              ,TE_MAX_ALLOWED_TO              ");
            strSql.AppendLine("              ,TE_MIN_DENOMINATION            ");
            strSql.AppendLine("              ,TE_MIN_ALLOWED_TI              ");
            strSql.AppendLine("              ,TE_ALLOW_TRUNCATE              ");
            strSql.AppendLine("              ,TE_MACHINE_SERIAL_NUMBER       ");
            strSql.AppendLine("              ,TE_METER_DELTA_ID              ");
            strSql.AppendLine("              ,TE_ASSET_NUMBER                ");
            strSql.AppendLine("              ,TE_MACHINE_ASSET_NUMBER        ");
            strSql.AppendLine("              ,TE_SMIB2EGM_COMM_TYPE          ");
            strSql.AppendLine("              ,TE_COIN_COLLECTION             ");
            strSql.AppendLine("              ,TE_MULTISEAT_ID                ");
            strSql.AppendLine("              ,TE_EQUITY_PERCENTAGE           ");
            strSql.AppendLine("              ,TE_EQUITY_PERCENTAGE_2         ");
            strSql.AppendLine("              ,TE_EQUITY_FIXED_AMOUNT         ");
            strSql.AppendLine("              ,TE_GAME_TYPE                   ");
            strSql.AppendLine("              ,TE_MODEL_ID                    ");
            strSql.AppendLine("              ,TE_COLLECTION_TYPE             ");
            strSql.AppendLine("              ,TE_MULTI_DENOMINATION          ");
            strSql.AppendLine("              ,TE_CHK_EQUITY_PERCENTAGE       ");
            strSql.AppendLine("              ,TE_SAS_FLAGS                   ");
            strSql.AppendLine("              ,TE_ACTIVATION_DATE             ");
            strSql.AppendLine("              ,TE_REPLACEMENT_DATE            ");
            strSql.AppendLine("              ,TE_RETIREMENT_DATE             ");
            strSql.AppendLine("              ,TE_RETIREMENT_REQUESTED        ");
            strSql.AppendLine("              ,TE_AUTHENTICATION_SIGNATURE    ");
            strSql.AppendLine("              ,TE_SAS_VERSION                 ");
            strSql.AppendLine("              ,TE_SAS_VERSION_EDIT            ");
            strSql.AppendLine("              ,TE_SAS_AFT_ENABLED_EDIT        ");
            strSql.AppendLine("              ,TE_MIN_BET                     ");
            strSql.AppendLine("              )                               ");
            strSql.AppendLine("            VALUES                            ");
            // @Name fills TE_BASE_NAME, the first column of the list.
            strSql.AppendLine("            (@Name                            ");
            strSql.AppendLine("            ,@ExternalRequestId               ");
            strSql.AppendLine("            ,@ExternalId                      ");
            // TE_MASTER_ID starts as 1 and is replaced by the row's own id in the UPDATE that
            // follows in the same batch.
            strSql.AppendLine("            ,1                                ");
            // The creation date comes from the database server's clock, not from the DTO.
            strSql.AppendLine("            ,getdate()                        ");
            strSql.AppendLine("            ,@TerminalType                    ");
            strSql.AppendLine("            ,@BaseType                        ");
            strSql.AppendLine("            ,@Blocked                         ");
            strSql.AppendLine("            ,@ProviderId                      ");
            strSql.AppendLine("            ,@Status                          ");
            strSql.AppendLine("            ,@IsoCode                         ");
            strSql.AppendLine("            ,@VendorId                        ");
            strSql.AppendLine("            ,@VendorIdNumber                  ");
            strSql.AppendLine("            ,@Denomination                    ");
            strSql.AppendLine("            ,@Program                         ");
            strSql.AppendLine("            ,@TaxRegistration                 ");
            // The payout is stored divided by 100; the select multiplies it by 100.0 when reading
            // it back.
            strSql.AppendLine("            ,(@TheoreticalPayout  /100)       ");
            strSql.AppendLine("            ,@BankId                          ");
            strSql.AppendLine("            ,@FloorId                         ");
            strSql.AppendLine("            ,@SerialNumber                    ");
            strSql.AppendLine("            ,@CabinetType                     ");
            strSql.AppendLine("            ,@JackpotContribution             ");
            strSql.AppendLine("            ,@ContractType                    ");
            strSql.AppendLine("            ,@ContractId                      ");
            strSql.AppendLine("            ,@OrderNumber                     ");
            strSql.AppendLine("            ,@MachineId                       ");
            strSql.AppendLine("            ,@Position                        ");
            strSql.AppendLine("            ,@TopAward                        ");
            strSql.AppendLine("            ,@MaxBet                          ");
            strSql.AppendLine("            ,@NumberLines                     ");
            strSql.AppendLine("            ,@GameTheme                       ");
            strSql.AppendLine("            ,@CashableEmission                ");
            strSql.AppendLine("            ,@PromotionalEmission             ");
            strSql.AppendLine("            ,@AllowedRedemption               ");
            strSql.AppendLine("            ,@MaxAllowedTi                    ");
            strSql.AppendLine("            ,@MaxAllowedTo                    ");
            strSql.AppendLine("            ,@MinDenomination                 ");
            strSql.AppendLine("            ,@MinAllowedTi                    ");
            strSql.AppendLine("            ,@AllowTruncate                   ");
            strSql.AppendLine("            ,@MachineSerialNumber             ");
            strSql.AppendLine("            ,@MeterDeltaId                    ");
            strSql.AppendLine("            ,@AssetNumber                     ");
            strSql.AppendLine("            ,@MachineAssetNumber              ");
            strSql.AppendLine("            ,@CommunicationType               ");
            strSql.AppendLine("            ,@CoinCollection                  ");
            strSql.AppendLine("            ,@MultiseatId                     ");
            strSql.AppendLine("            ,@EquityPercentage                ");
            strSql.AppendLine("            ,@EquityPercentage2               ");
            strSql.AppendLine("            ,@EquityFixAmount                 ");
            strSql.AppendLine("            ,@GameType                        ");
            strSql.AppendLine("            ,@ModelId                         ");
            strSql.AppendLine("            ,@CollectionType                  ");
            strSql.AppendLine("            ,@MultiDenomination               ");
            // @Participation fills TE_CHK_EQUITY_PERCENTAGE, and @SasFlag on the next line fills
            // TE_SAS_FLAGS.
            strSql.AppendLine("            ,@Participation                   ");
            strSql.AppendLine("            ,@SasFlag                         ");
            strSql.AppendLine("            ,@ActivationDate                  ");
            strSql.AppendLine("            ,@ReplacementDate                 ");
            strSql.AppendLine("            ,@RetirementDate                  ");
            strSql.AppendLine("            ,@RetirementRequested             ");
            strSql.AppendLine("            ,@AuthenticationSignature         ");
            strSql.AppendLine("            ,@SasVersion                      ");
            strSql.AppendLine("            ,@SasVersionEdit                  ");
            strSql.AppendLine("            ,@AftEnabled                      ");
            strSql.AppendLine("            ,@MinBet                          ");
            strSql.AppendLine("             )                                ");

            // SCOPE_IDENTITY returns the identity value created by the INSERT in this scope, so
            // the UPDATE touches only the new row. For example, a new TE_TERMINAL_ID of 57 gets
            // TE_MASTER_ID 57.
            strSql.AppendLine("   Declare @pTerminalId integer;              ");
            strSql.AppendLine("   SET @pTerminalId = SCOPE_IDENTITY()        ");
            strSql.AppendLine("   UPDATE   TERMINALS                          ");
            strSql.AppendLine("    SET   TE_MASTER_ID = TE_TERMINAL_ID        ");
            strSql.AppendLine("  WHERE   TE_TERMINAL_ID = @pTerminalId        ");

            return strSql.ToString();
        }

        /// <summary>
        /// Rebuilt on each call because two SET entries depend on the flags that
        /// UpdateTerminalExecute derives from the int.MinValue sentinels.
        /// </summary>
        private string UpdateTerminalQuery(bool IgnoreTerminalType, bool IgnoreStatus)
        {
            var strSql = new StringBuilder();
            // The first statement renames every row sharing the DTO's MasterId, keeping
            // TE_BASE_NAME the same across all of them.
            strSql.AppendLine(" UPDATE  TERMINALS   SET                                        ");
            strSql.AppendLine("          TE_BASE_NAME                =  @Name                  ");
            strSql.AppendLine("      WHERE    TE_MASTER_ID   =  @MasterId                      ");

            // The second statement writes the remaining fields, and the name again, to the rows
            // with this ExternalRequestId.
            strSql.AppendLine(" UPDATE  TERMINALS   SET                                        ");
            strSql.AppendLine("          TE_BASE_NAME                =  @Name                  ");
            // When TerminalType was int.MinValue this entry is skipped. Each entry starts with its
            // own comma, so the list stays valid either way.
            if (!IgnoreTerminalType)
                strSql.AppendLine("         ,te_terminal_type            =  @TerminalType        ");
            strSql.AppendLine("         ,TE_EXTERNAL_ID              =  @ExternalId            ");
            strSql.AppendLine("         ,te_blocked                  =  @Blocked               ");
            strSql.AppendLine("         ,te_provider_id              =  @ProviderId            ");
            strSql.AppendLine("         ,te_model_id                 =  @ModelId               ");
            // Skipped when Status was int.MinValue, leaving te_status as stored.
            if (!IgnoreStatus)
                strSql.AppendLine("         ,te_status                   =  @Status              ");
            strSql.AppendLine("         ,te_iso_code                 =  @IsoCode               ");
            strSql.AppendLine("         ,TE_VENDOR_ID                =  @VendorId              ");
            strSql.AppendLine("         ,TE_VEN_ID                   =  @VendorIdNumber        ");
            strSql.AppendLine("         ,TE_DENOMINATION             =  @Denomination          ");
            strSql.AppendLine("         ,TE_PROGRAM                  =  @Program               ");
            strSql.AppendLine("         ,TE_REGISTRATION_CODE        =  @TaxRegistration       ");
            // Divides by 100.0, so a TheoreticalPayout of 95.5 is stored as 0.955, and the select
            // gives back 95.5.
            strSql.AppendLine("         ,TE_THEORETICAL_PAYOUT       =  (@TheoreticalPayout / 100.0)     ");
            strSql.AppendLine("         ,TE_BANK_ID                  =  @BankId                ");
            strSql.AppendLine("         ,TE_FLOOR_ID                 =  @FloorId               ");
            strSql.AppendLine("         ,TE_SERIAL_NUMBER            =  @SerialNumber          ");
            strSql.AppendLine("         ,TE_CABINET_TYPE             =  @CabinetType           ");
            strSql.AppendLine("         ,TE_JACKPOT_CONTRIBUTION_PCT =  @JackpotContribution   ");
            strSql.AppendLine("         ,TE_CONTRACT_TYPE            =  @ContractType          ");
            strSql.AppendLine("         ,TE_CONTRACT_ID              =  @ContractId            ");
            strSql.AppendLine("         ,TE_ORDER_NUMBER             =  @OrderNumber           ");
            strSql.AppendLine("         ,TE_MACHINE_ID               =  @MachineId             ");
            strSql.AppendLine("         ,TE_POSITION                 =  @Position              ");
            strSql.AppendLine("         ,TE_TOP_AWARD                =  @TopAward              ");
            strSql.AppendLine("         ,TE_MAX_BET                  =  @MaxBet                ");
            strSql.AppendLine("         ,TE_NUMBER_LINES             =  @NumberLines           ");
            strSql.AppendLine("         ,TE_GAME_THEME               =  @GameTheme             ");
            strSql.AppendLine("         ,TE_ALLOWED_CASHABLE_EMISSION=  @CashableEmission      ");
            strSql.AppendLine("         ,TE_ALLOWED_PROMO_EMISSION   =  @PromotionalEmission   ");
            strSql.AppendLine("         ,TE_ALLOWED_REDEMPTION       =  @AllowedRedemption     ");
            strSql.AppendLine("         ,TE_MAX_ALLOWED_TI           =  @MaxAllowedTi          ");
            strSql.AppendLine("         ,TE_MAX_ALLOWED_TO           =  @MaxAllowedTo          ");
            strSql.AppendLine("         ,TE_MIN_DENOMINATION         =  @MinDenomination       ");
            strSql.AppendLine("         ,TE_MIN_ALLOWED_TI           =  @MinAllowedTi          ");
            strSql.AppendLine("         ,TE_ALLOW_TRUNCATE           =  @AllowTruncate         ");
            strSql.AppendLine("         ,TE_MACHINE_SERIAL_NUMBER    =  @MachineSerialNumber   ");
            strSql.AppendLine("         ,TE_METER_DELTA_ID           =  @MeterDeltaId          ");
            strSql.AppendLine("         ,TE_ASSET_NUMBER             =  @AssetNumber           ");
            strSql.AppendLine("         ,TE_MACHINE_ASSET_NUMBER     =  @MachineAssetNumber    ");
            strSql.AppendLine("         ,TE_SMIB2EGM_COMM_TYPE       =  @CommunicationType     ");
            strSql.AppendLine("         ,TE_COIN_COLLECTION          =  @CoinCollection        ");
            strSql.AppendLine("         ,TE_MULTISEAT_ID             =  @MultiseatId           ");
            strSql.AppendLine("         ,TE_EQUITY_PERCENTAGE        =  @EquityPercentage      ");
            strSql.AppendLine("         ,TE_EQUITY_PERCENTAGE_2      =  @EquityPercentage2     ");
            strSql.AppendLine("         ,TE_EQUITY_FIXED_AMOUNT      =  @EquityFixAmount       ");
            strSql.AppendLine("         ,te_game_type                =  @GameType              ");
            strSql.AppendLine("         ,te_collection_type          =  @CollectionType        ");
            strSql.AppendLine("         ,te_multi_denomination       =  @MultiDenomination     ");
            strSql.AppendLine("         ,te_chk_equity_percentage    =  @Participation         ");
            strSql.AppendLine("         ,te_sas_flags                =  @SasFlag               ");
            strSql.AppendLine("         ,te_activation_date          =  @ActivationDate        ");
            strSql.AppendLine("         ,te_replacement_date         =  @ReplacementDate       ");
            strSql.AppendLine("         ,te_retirement_date          =  @RetirementDate        ");
            strSql.AppendLine("         ,te_retirement_requested     =  @RetirementRequested   ");
            strSql.AppendLine("         ,te_authentication_signature =  @AuthenticationSignature ");
            strSql.AppendLine("         ,te_sas_version              =  @SasVersion            ");
            strSql.AppendLine("         ,te_sas_version_edit         =  @SasVersionEdit        ");
            strSql.AppendLine("         ,te_sas_aft_enabled_edit     =  @AftEnabled            ");
            strSql.AppendLine("         ,te_type                     =  @BaseType              ");
            strSql.AppendLine("         ,TE_Min_BET                  =  @MinBet                ");
            // Rows are picked by external request id, not by TE_TERMINAL_ID, so a request id
            // shared by several rows updates all of them.
            strSql.AppendLine("      WHERE    TE_EXTERNAL_REQUEST_ID   =  @ExternalRequestId   ");

            return strSql.ToString();
        }

        private string UpdateExternalRequestIdTerminalQuery()
        {
            var strSql = new StringBuilder();
            // Selects the row by TE_TERMINAL_ID (@Id), which lets the external request id itself
            // be replaced.
            strSql.AppendLine(" UPDATE  TERMINALS   SET                                        ");
            strSql.AppendLine("         TE_EXTERNAL_REQUEST_ID      =  @ExternalRequestId      ");
            strSql.AppendLine("      WHERE    TE_TERMINAL_ID   =  @Id                          ");

            return strSql.ToString();
        }

        #endregion

        #region SQLS Queries

        /// <summary>
        /// Return a SQL query to get a list of Terminals.
        /// </summary>
        /// <returns>A string that contains query.</returns>
        private static string GetSelectTextWrapped(IOption option = null)
        {
            // Each column is aliased to the TerminalRepositoryDto property that Dapper fills, so
            // an alias has to change together with its property. Left joins keep terminals that
            // have no model, provider, platform or board; those names and ids come back null.
            // ManufactureDate is assembled from three numeric columns as year-month-day text and
            // converted to a date. The payout is multiplied by 100.0, so a stored 0.955 reads as
            // 95.5.
            string sqlBase = @"
SELECT te_terminal_id AS Id
      ,te_external_request_id AS ExternalRequestId
      ,te_name AS Name
      ,te_external_id AS ExternalId
      ,te_terminal_type AS TerminalType
      ,te_type AS BaseType
      ,te_blocked AS Blocked
      ,te_provider_id AS ProviderId
      ,te_model_id AS ModelId
      ,te_status AS Status
      ,te_iso_code AS IsoCode
      ,te_ven_id AS VenId
      ,te_vendor_id AS VendorId
      ,te_multi_denomination AS MultiDenomination
      ,te_program AS Program
      ,te_registration_code AS RegistrationCode
      ,(te_theoretical_payout * 100.0 )  AS TheoreticalPayout
      ,te_bank_id AS BankId
      ,te_floor_id AS FloorId
      ,te_serial_number AS SerialNumber
      ,te_cabinet_type AS CabinetType
      ,te_jackpot_contribution_pct  AS JackpotContribution
      ,te_contract_type AS ContractType
      ,te_contract_id AS ContractId
      ,te_order_number AS OrderNumber
      ,te_machine_id AS MachineId
      ,te_position AS Position
      ,te_top_award AS TopAward
      ,te_max_bet AS MaxBet
      ,te_number_lines AS NumberLines
      ,te_game_type AS GameType
      ,te_game_theme AS GameTheme
      ,te_allowed_cashable_emission AS CashableEmission
      ,te_allowed_promo_emission AS PromotionalEmission
      ,te_allowed_redemption AS AllowedRedemption
      ,te_max_allowed_ti AS MaxAllowedTi
      ,te_max_allowed_to AS MaxAllowedTo
      ,te_min_denomination AS MinDenomination
      ,te_min_allowed_ti AS MinAllowedTi
      ,te_allow_truncate AS AllowTruncate
      ,te_machine_serial_number AS MachineSerialNumber
      ,te_meter_delta_id AS MeterDeltaId
      ,te_asset_number AS AssetNumber
      ,te_machine_asset_number AS MachineAssetNumber
      ,te_master_id AS MasterId
      ,te_change_id AS ChangeId
      ,te_smib2egm_comm_type AS CommunicationType
      ,te_coin_collection AS CoinCollection
      ,te_multiseat_id AS MultiseatId
      ,te_creation_date AS CreationDate
	    ,CONVERT(date, STR(te_manufacture_year)+'-'+str(te_manufacture_month)+'-'+str(te_manufacture_day))  AS ManufactureDate
      ,te_equity_percentage AS EquityPercentage
      ,te_equity_percentage_2 AS EquityPercentage2
      ,te_equity_fixed_amount AS EquityFixAmount
      ,te_collection_type AS CollectionType
      ,te_activation_date AS ActivationDate

  

      ,pv_name AS ProviderName

      ,pm_model as ModelName
      ,pp_id AS PlatformId
      ,pp_name AS PlatformName
      ,pb_id AS BoardId
      ,pb_name AS BoardName

      , te_min_bet as MinBet

  FROM terminals
  left join provider_models on pm_model_id = te_model_id
  left join providers on pv_id = te_prov_id
  left join provider_platforms  on pp_id = te_platform_ID 
  left join provider_boards pb on pb_id = TE_BOARD_ID 

";

            // The optional IOption sets the row limit of the wrapped query; null means no limit.
            return FilterExtension.WrapWithLimit(sqlBase, option); 
        }


        #region ProvidersExists


        private string ProviderExistsSelect()
        {
            var strSql = new StringBuilder();
            // Returns the constant 1 for each provider with this pv_name, so only whether a row
            // exists matters.
            strSql.AppendLine(" select  1  from providers where pv_name= @ProviderName");

            return strSql.ToString();
        }


        /// <summary>
        /// The ProviderId argument is matched against pv_name, the provider's name column, rather
        /// than an id column.
        /// </summary>
        public bool ProviderExists(string ProviderId, IDbTransaction trx = null)
        {
            int result = 0;

            try
            {
                // A read-only transaction is opened when none is given and is disposed without
                // Commit.
                if (trx == null)
                {
                    using (IDbConnection conn = Connection.Connection())
                    using (IDbTransaction tr = conn.BeginTransaction())
                    {
                        result = ProviderExistsQuery(ProviderId, tr);
                    }
                }
                else
                {
                    result = ProviderExistsQuery(ProviderId, trx);
                }
            }
            catch (Exception ex)
            {
                _logger.Exception(ex);
                throw;
            }

            // True when a provider with that name exists.
            return result > 0;

        }

        private int ProviderExistsQuery(string providerName, IDbTransaction tr)
        {
            // ExecuteScalar yields the constant 1 when a provider has this name, and 0 when no row
            // comes back.
            return tr.Connection.ExecuteScalar<int>(ProviderExistsSelect(), new { ProviderName = providerName }, transaction: tr);
        }

        #endregion

        /// <summary>
        /// Whether the terminal has had play sessions.
        /// </summary>
        /// <param name="terminalId"></param>
        /// <returns></returns>
        public bool TerminalHadActivity(int terminalId)
        {
            bool result = false;

            var strSql = new StringBuilder();
            // TOP 1 stops at the first session found. The inner join also requires the terminal
            // row to exist in TERMINALS.
            strSql.AppendLine("     SELECT TOP 1 PS_TERMINAL_ID ");
            strSql.AppendLine("       FROM PLAY_SESSIONS");
            strSql.AppendLine(" INNER JOIN TERMINALS ON PS_TERMINAL_ID = TE_TERMINAL_ID");
            // The terminal id is written into the SQL text, so this statement has no parameters to
            // bind.
            strSql.AppendLine($"     WHERE PS_TERMINAL_ID = {terminalId}");

            try
            {
                // Always opens its own connection and transaction, because this method takes no
                // transaction argument.
                using (IDbConnection conn = Connection.Connection())
                using (IDbTransaction tr = conn.BeginTransaction())
                {
                    // Reading as int? lets an empty result come back as null, so HasValue means at
                    // least one session exists.
                    var terminalIdResult = conn.QueryFirstOrDefault<int?>(strSql.ToString(), transaction: tr);

                    if (terminalIdResult.HasValue)
                    {
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Exception(ex);
                throw;
            }

            return result;
        }

        public int CountPlaySessions(int id, DateTime dateTime)
        {
            StringBuilder strSql = new StringBuilder();
            int numSessions = 0;
            // COUNT(*) yields exactly one row even when nothing matches, so numSessions ends as
            // that count, possibly 0.
            strSql.AppendLine("SELECT COUNT(*) AS NUM_SESSIONS");
            strSql.AppendLine(", MAX (PS_STARTED) AS MAX_PS_STARTED");
            strSql.AppendLine(", MAX (PS_FINISHED) AS MAX_PS_FINISHED");
            strSql.AppendLine(" FROM PLAY_SESSIONS");
            strSql.AppendLine(" WHERE PS_TERMINAL_ID = " + id);
            // A session counts if it started or finished at or after dateTime. For example, one
            // that started before dateTime and finished after it still counts, because of the OR.
            strSql.AppendLine(" AND (    ( PS_STARTED >= CAST('" + dateTime.ToString("yyyy/MM/dd HH:mm:ss") + "' AS DATETIME))");
            strSql.AppendLine(" OR ( PS_FINISHED >= CAST('" + dateTime.ToString("yyyy/MM/dd HH:mm:ss") + "' AS DATETIME))");
            strSql.AppendLine(")");

            try
            {
                using (IDbConnection conn = Connection.Connection())
                {
                    // Runs without a transaction, directly on the new connection.
                    IDataReader sqlReader = conn.ExecuteReader(strSql.ToString());

                    while (sqlReader.Read())
                    {
                        // Only the first column, the count, is read from the row.
                        numSessions = Convert.ToInt32(sqlReader[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Exception(ex);
                throw;
            }

            return numSessions;
        }

        public bool IsValidGameType(int gameType)
        {
            int numGameTypes = 0;
            StringBuilder strSql = new StringBuilder();
            strSql.AppendLine("SELECT COUNT(*) AS NUM");
            strSql.AppendLine("FROM game_types");
            // The number is written in quotes, e.g. WHERE gt_game_type = '5', so the server
            // compares the column with a string literal.
            strSql.AppendLine(string.Format("WHERE gt_game_type = '{0}'", gameType));

            try
            {
                using (IDbConnection conn = Connection.Connection())
                {
                    IDataReader sqlReader = conn.ExecuteReader(strSql.ToString());

                    while (sqlReader.Read())
                    {
                        numGameTypes = Convert.ToInt32(sqlReader[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Exception(ex);
                throw;
            }

            // True when at least one game_types row has this game type.
            return numGameTypes > 0;
        }


        public bool ValidateManufacterModel(string ProviderId, Guid ModelId)
        {
            int NumModels = 0;
            StringBuilder strSql = new StringBuilder();
            strSql.AppendLine("SELECT COUNT(*) AS NUM");
            strSql.AppendLine("FROM PROVIDER_MODELS");
            strSql.AppendLine("INNER JOIN PROVIDERS ON PROVIDER_MODELS.pm_provider_id = PROVIDERS.PV_ID");
            // ProviderId is bound as @ProviderName and compared with PV_NAME. Through the join,
            // the model id counts only when it belongs to that provider.
            strSql.AppendLine("WHERE PV_NAME = @ProviderName AND PM_MODEL_ID = @ModelId");

            try
            {
                using (IDbConnection conn = Connection.Connection())
                {
                    IDataReader sqlReader = conn.ExecuteReader(strSql.ToString(), new { ProviderName = ProviderId, ModelId });

                    while (sqlReader.Read())
                    {
                        NumModels = Convert.ToInt32(sqlReader[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Exception(ex);
                throw;
            }

            // True when at least one model matches both the provider name and the model id.
            return NumModels > 0;
        }

        public bool ValidateBankId(int BankId)
        {
            int Num = 0;
            StringBuilder strSql = new StringBuilder();
            strSql.AppendLine("SELECT COUNT(*) AS NUM");
            strSql.AppendLine("FROM BANKS");
            // The bank id is formatted into the SQL text as a plain number.
            strSql.AppendLine(string.Format("WHERE bk_bank_id = {0}", BankId));

            try
            {
                using (IDbConnection conn = Connection.Connection())
                {
                    IDataReader sqlReader = conn.ExecuteReader(strSql.ToString());

                    while (sqlReader.Read())
                    {
                        Num = Convert.ToInt32(sqlReader[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Exception(ex);
                throw;
            }

            // True when at least one bank row has this id.
            return Num > 0;
        }

        public bool TryGetModelIdFromModelNameProviderId(string ModelName, string ProviderName, out Guid ModelId)
        {
            int NumModels = 0;
            // ModelId stays Guid.Empty unless a row is read, which is what the out value holds on
            // a false return.
            ModelId = Guid.Empty;
            StringBuilder strSql = new StringBuilder();
            strSql.AppendLine("SELECT pm_model_id");
            strSql.AppendLine("FROM PROVIDER_MODELS");
            strSql.AppendLine("INNER JOIN PROVIDERS ON PROVIDER_MODELS.pm_provider_id = PROVIDERS.PV_ID");
            // Filters on pm_provider_name stored in PROVIDER_MODELS. The inner join to PROVIDERS
            // additionally drops models whose provider row is missing.
            strSql.AppendLine("WHERE pm_provider_name = @ProviderName AND pm_model = @ModelName");

            try
            {
                using (IDbConnection conn = Connection.Connection())
                {
                    IDataReader sqlReader = conn.ExecuteReader(strSql.ToString(), new { ProviderName, ModelName });

                    while (sqlReader.Read())
                    {
                        // Each row overwrites ModelId, so with several matches the last one read
                        // wins. The column's text form is parsed, and a value that is not a GUID
                        // makes Guid.Parse throw, which is logged and rethrown.
                        NumModels++;
                        ModelId = Guid.Parse(Convert.ToString(sqlReader[0]));
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Exception(ex);
                throw;
            }

            // True when at least one model matched both the model name and the provider name.
            return NumModels > 0;
        }

        public Dictionary<long, string> GetVendors()
        {
            // Only vendors with VEN_ENABLED = 1 are returned.
            string sql = @"SELECT VEN_ID, VEN_NAME FROM VENDORS WHERE VEN_ENABLED = 1";

            Dictionary<long, string> Result = new Dictionary<long, string>();

            try
            {
                using (IDbConnection conn = Connection.Connection())
                {
                    IDataReader sqlReader = conn.ExecuteReader(sql);

                    while (sqlReader.Read())
                    {
                        // Columns are located by name rather than position. A repeated VEN_ID
                        // makes Dictionary.Add throw an ArgumentException, which the catch logs
                        // and rethrows.
                        Result.Add(sqlReader.GetInt64(sqlReader.GetOrdinal("VEN_ID")), sqlReader.GetString(sqlReader.GetOrdinal("VEN_NAME")));
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Exception(ex);
                throw;
            }

            // An empty dictionary, not null, when no vendor is enabled.
            return Result;
        }

        public TerminalReservationResultDto ReserveTerminal(int terminalId,
                                                            Int64 accountId,
                                                            SqlTransaction sqlTrx = null)
        {
            TerminalReservationResultDto bralaviaTerminalReservationResult = new TerminalReservationResultDto();
            TerminalReservation.ReserveTerminalResultData reservationResult;
            int expirationMinutes;

            // The account holder level is looked up first because Reserve takes it as one of its
            // inputs.
            int accountHolderLevel = Accounts.GetAccountHolderLevel(accountId);

            // sqlTrx is passed on unchanged. With no try block in this method, any exception from
            // these calls reaches the caller without being logged here.
            TerminalReservation.Reserve(terminalId,
                                        accountId,
                                        accountHolderLevel,
                                        out reservationResult,
                                        out expirationMinutes,
                                        sqlTrx);

            // The error code is stored as its int value, beside the text from GetErrorMessage and
            // the minutes returned through the out parameter.
            bralaviaTerminalReservationResult.ErrorCode = (int)reservationResult.ErrorCode;
            bralaviaTerminalReservationResult.ErrorMessage = TerminalReservation.GetErrorMessage(reservationResult);
            bralaviaTerminalReservationResult.ExpirationMinutes = expirationMinutes;

            return bralaviaTerminalReservationResult;
        }

        public bool TryGetPlatformIdFromPlatformNameModelName(string PlatformName, string ModelName, out Guid PlatformId)
        {
            int NumPlatforms = 0;
            // PlatformId stays Guid.Empty when no platform matches.
            PlatformId = Guid.Empty;
            StringBuilder strSql = new StringBuilder();
            strSql.AppendLine("SELECT pp_id");
            strSql.AppendLine("FROM provider_platforms PP");
            strSql.AppendLine("INNER JOIN PROVIDER_MODELS PM on pm.pm_model_id = pp.pp_provider_model_id");
            // Finds a platform by its name among the platforms of the named model, joining
            // pp_provider_model_id to pm_model_id.
            strSql.AppendLine("WHERE pm_model = @ModelName AND pp_name = @PlatformName");

            try
            {
                using (IDbConnection conn = Connection.Connection())
                {
                    IDataReader sqlReader = conn.ExecuteReader(strSql.ToString(), new { ModelName, PlatformName });

                    while (sqlReader.Read())
                    {
                        // As in the model lookup, each row overwrites PlatformId, so the last
                        // match wins; a value that is not a GUID makes Guid.Parse throw, which is
                        // logged and rethrown.
                        NumPlatforms++;
                        PlatformId = Guid.Parse(Convert.ToString(sqlReader[0]));
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Exception(ex);
                throw;
            }

            return NumPlatforms > 0;
        }

        public bool ValidateManufacterPlatform(string PlatformName, Guid ModelId)
        {
            int NumPlatforms = 0;
            StringBuilder strSql = new StringBuilder();
            strSql.AppendLine("SELECT COUNT(*) AS NUM");
            strSql.AppendLine("FROM provider_platforms PP");
            strSql.AppendLine("INNER JOIN PROVIDER_MODELS PM on pm.pm_model_id = pp.pp_provider_model_id");
            // Counts platforms with this name that are attached to the given model id through
            // pp_provider_model_id.
            strSql.AppendLine("WHERE pp.PP_NAME = @PlatformName AND pm.PM_MODEL_ID = @ModelId");

            try
            {
                using (IDbConnection conn = Connection.Connection())
                {
                    IDataReader sqlReader = conn.ExecuteReader(strSql.ToString(), new { PlatformName, ModelId });

                    while (sqlReader.Read())
                    {
                        NumPlatforms = Convert.ToInt32(sqlReader[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Exception(ex);
                throw;
            }

            // True when at least one such platform exists.
            return NumPlatforms > 0;
        }

        public bool TryGetBoardmIdFromBoardNamePlatformName(string BoardmName, string PlatformName, out Guid BoardmId)
        {
            int NumBoards = 0;
            // BoardmId stays Guid.Empty when no board matches.
            BoardmId = Guid.Empty;
            StringBuilder strSql = new StringBuilder();
            strSql.AppendLine("SELECT pb_id");
            strSql.AppendLine("FROM provider_Boards PB");
            strSql.AppendLine("INNER JOIN PROVIDER_PlatformS  pp on pp.pp_id = pb.pb_platform_id");
            strSql.AppendLine("WHERE pp_name = @PlatformName AND pb_name = @BoardName");

            try
            {
                using (IDbConnection conn = Connection.Connection())
                {
                    // BoardmName is bound as @BoardName, and the board must sit under the named
                    // platform through pb_platform_id.
                    IDataReader sqlReader = conn.ExecuteReader(strSql.ToString(), new { PlatformName, BoardName = BoardmName });

                    while (sqlReader.Read())
                    {
                        // With several matching boards the id of the last row read is kept.
                        NumBoards++;
                        BoardmId = Guid.Parse(Convert.ToString(sqlReader[0]));
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Exception(ex);
                throw;
            }

            return NumBoards > 0;
        }

        public bool ValidateManufacterBoard(string BoardName, Guid ModelId)
        {
            int NumBoards = 0;
            StringBuilder strSql = new StringBuilder();
            strSql.AppendLine("SELECT COUNT(*) AS NUM");
            strSql.AppendLine("FROM provider_Boards PB");
            strSql.AppendLine("INNER JOIN provider_platforms pp on pp.pp_id = pb.pb_platform_id");
            // The board is tied to the model through its platform: pb_platform_id to pp_id, then
            // pp_provider_model_id to the model id.
            strSql.AppendLine("WHERE pB.PB_NAME = @BoardName AND pp.pp_provider_model_id = @ModelId");

            try
            {
                using (IDbConnection conn = Connection.Connection())
                {
                    IDataReader sqlReader = conn.ExecuteReader(strSql.ToString(), new { BoardName, ModelId });

                    while (sqlReader.Read())
                    {
                        NumBoards = Convert.ToInt32(sqlReader[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Exception(ex);
                throw;
            }

            // True when at least one board with this name exists under a platform of that model.
            return NumBoards > 0;
        }

        private string GetTerminalByIdSql(int terminalId)
        {
            StringBuilder strSql = new StringBuilder();
            // Selects eight columns for one terminal, with the id written into the WHERE text.
            strSql.AppendLine(" SELECT        TE_TERMINAL_ID                 ");
            strSql.AppendLine("              ,TE_PROVIDER_ID                 ");
            strSql.AppendLine("              ,TE_TERMINAL_TYPE               ");
            strSql.AppendLine("              ,TE_GAME_TYPE                   ");
            strSql.AppendLine("              ,TE_NAME                        ");
            strSql.AppendLine("              ,TE_ASSET_NUMBER                ");
            strSql.AppendLine("              ,TE_SERIAL_NUMBER               ");
            strSql.AppendLine("              ,TE_ONLY_REDEEMABLE             ");
            strSql.AppendLine(" FROM       TERMINALS                         ");
            strSql.AppendLine(" WHERE      TE_TERMINAL_ID = " + terminalId);

            return strSql.ToString();
        }

        /// <summary>
        /// Returns null when no terminal has this id. The columns are read by position, so their
        /// order must follow GetTerminalByIdSql.
        /// </summary>
        public GetTerminalByIdResultDto GetTerminalById(int terminalId)
        {
            GetTerminalByIdResultDto terminal = null;

            string sql = GetTerminalByIdSql(terminalId);

            try
            {
                using (IDbConnection conn = Connection.Connection())
                {
                    IDataReader sqlReader = conn.ExecuteReader(sql);

                    while (sqlReader.Read())
                    {
                        // A new DTO is made for each row, so if several rows came back the last
                        // one is kept.
                        terminal = new GetTerminalByIdResultDto();
                        terminal.Id = Convert.ToInt32(sqlReader[0]);
                        terminal.ProviderId = sqlReader.IsDBNull(1) ? null : Convert.ToString(sqlReader[1]);
                        // TerminalType and GameType have no DBNull check, so a NULL in either
                        // makes Convert.ToInt32 throw, which is logged and rethrown.
                        terminal.TerminalType = Convert.ToInt32(sqlReader[2]);
                        terminal.GameType = Convert.ToInt32(sqlReader[3]);
                        terminal.Name = sqlReader.IsDBNull(4) ? null : Convert.ToString(sqlReader[4]);
                        // A NULL asset number is kept as a null long? rather than 0.
                        terminal.AssetNumber = sqlReader.IsDBNull(5) ? (long?)null : Convert.ToInt64(sqlReader[5]);
                        terminal.SerialNumber = sqlReader.IsDBNull(6) ? null : Convert.ToString(sqlReader[6]);
                        // A NULL TE_ONLY_REDEEMABLE reads as false.
                        terminal.OnlyRedeemable = !sqlReader.IsDBNull(7) && Convert.ToBoolean(sqlReader[7]);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Exception(ex);
                throw;
            }

            return terminal;
        }


        #endregion

    }
}
