/*
 * Reads, inserts and deletes rows in terminals_pending using Dapper. Reads and deletes build SQL
 * from a fixed aliased select plus the WHERE text produced by the criteria filter, and the filter
 * object itself is used as the parameter source. Every public method takes an optional
 * transaction. When none is given, the method opens its own connection, and a write also opens its
 * own transaction and commits it before returning. When a transaction is given, the command runs
 * on its connection and committing is left to the caller. Failures are logged when a logger exists
 * and then rethrown.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Bralavia.Business.Terminal.Filters.Filters;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Business.Terminal.Interfaces.Interfaces;
using Bralavia.Core.Adapters.DataAccess;
using Bralavia.Core.Adapters.Interfaces;
using Bralavia.Core.Infrastructure.Filters;
using Bralavia.Core.Infrastructure.Exceptions;
using Bralavia.Core.Interfaces;
using Bralavia.Core.Interfaces.Filters;

namespace Bralavia.Business.Terminal.Adapters.Repositories
{
    public class TerminalPendingRepository : Repository, ITerminalPendingRepository
    {
        /// <summary>
        /// The logger may be null, and every use goes through the null-conditional operator.
        /// </summary>
        private readonly ILogger _logger;

        public TerminalPendingRepository(IWgdbConnectionAdapter connection, ILogger logger) 
            :base (connection)
        {
            _logger = logger;
        }

        public TerminalPendingRepositoryDto GetTerminalPendingById(int id, IDbTransaction trx = null)
        {
            var terminalPendingFilter = new TerminalPendingFilter { Id = id };
            // Returns null when no row matches. If several rows match, this takes whichever the
            // database returns first, since the select has no ORDER BY.
            return GetTerminalPendingList(new Criteria(terminalPendingFilter), trx).FirstOrDefault();
        }

        public TerminalPendingRepositoryDto GetTerminalPendingBySerialNumber(string serialNumber, IDbTransaction trx = null)
        {
            var terminalPendingFilter = new TerminalPendingFilter { SerialNumber = serialNumber };
            return GetTerminalPendingList(new Criteria(terminalPendingFilter), trx).FirstOrDefault();
        }

        public IEnumerable<TerminalPendingRepositoryDto> GetTerminalPendingList(
            ICriteria<IFilter, IOption> terminalPendingCriteria,
            IDbTransaction trx = null
        )
        {
            // The SQL is built outside the try block, so a failure while building it is not logged
            // by this method.
            var query = GetSqlTextForGetTerminalPending(terminalPendingCriteria);

            try
            {
                if (trx == null)
                {
                    using (var connection = Connection.Connection())
                    {
                        // Buffering reads every row before the using block disposes the
                        // connection. Dapper binds parameters from the filter's public properties,
                        // so placeholders in the WHERE text must match those property names.
                        return connection.Query<TerminalPendingRepositoryDto>(query, terminalPendingCriteria.Filter, buffered: true); 
                    }
                }

                // This path does not dispose anything. The caller owns the transaction and its
                // connection.
                return trx.Connection.Query<TerminalPendingRepositoryDto>(query, terminalPendingCriteria.Filter, transaction: trx, buffered: true);
            }
            catch (Exception e)
            {
                _logger?.Exception(e);
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
        }

        public bool DeleteTerminalPendingById(int id, IDbTransaction trx = null)
        {
            var terminalPendingFilter = new TerminalPendingFilter { Id = id };
            return DeleteTerminalPending(new Criteria(terminalPendingFilter), trx);
        }

        public bool DeleteTerminalPending(ICriteria<IFilter, IOption> terminalPendingCriteria, IDbTransaction trx = null)
        {
            var query = GetSqlTextForDeleteTerminalPending(terminalPendingCriteria);

            int resCount = 0;
            try
            {
                if (trx == null)
                {
                    using (var connection = Connection.Connection())
                    {
                        using (var transaction = connection.BeginTransaction())
                        {
                            // With an id filter, Execute returns the number of rows the subquery
                            // matched. For example, a filter matching 3 pending rows gives 3.
                            resCount = DeleteTerminalPendingExecute(terminalPendingCriteria, query, transaction);

                            if (resCount == 0)
                            {
                                // Throwing before Commit means the transaction is disposed without
                                // committing. The exception is then logged and rethrown by the
                                // catch below.
                                throw new NonExistingKeyException();
                            }

                            transaction.Commit();
                        }
                    } 
                }
                else
                {
                    // With a caller's transaction, zero deleted rows does not throw; the method
                    // returns false instead. False therefore only comes back on this path.
                    resCount = DeleteTerminalPendingExecute(terminalPendingCriteria, query, trx);
                }
            }
            catch (Exception e)
            {
                _logger?.Exception(e);
                throw;
            }

            return resCount > 0;
        }

        private static int DeleteTerminalPendingExecute(ICriteria<IFilter, IOption> terminalPendingCriteria, string sqlToDelete, IDbTransaction tr)
        {
            return tr.Connection.Execute(
                sqlToDelete,
                terminalPendingCriteria.Filter,
                transaction: tr);
        }

        private string GetSqlTextForGetTerminalPending(ICriteria<IFilter, IOption> terminalPendingCriteria = null)
        {
            var query = new StringBuilder(GetSelectTextWrapped());
            // With a null criteria or filter, nothing is appended and the query returns every row.
            // StringBuilder.Append ignores a null string.
            query.Append(terminalPendingCriteria?.Filter?.BuildWhereCondition(false));

            return query.ToString();
        }

        /// <summary>
        /// Deletes by id through a subquery so that the same filter WHERE text used for reads also
        /// selects the rows to delete. The Replace turns the column list into "Id" only, so it
        /// depends on the exact " * FROM" text that WrapWithLimit produces around the select. If
        /// that wrapping changes, the subquery returns the full column list and the IN clause
        /// fails.
        /// </summary>
        private string GetSqlTextForDeleteTerminalPending(ICriteria<IFilter, IOption> terminalPendingCriteria = null)
        {
            var query = new StringBuilder();
            query.AppendLine("delete from terminals_pending where tp_id in (");
            // Inside the subquery, "Id" resolves to the alias of tp_id, which the outer "tp_id in
            // (...)" compares against.
            query.Append(GetSelectTextWrapped().Replace(" * FROM", " Id FROM"));
            query.Append(terminalPendingCriteria?.Filter?.BuildWhereCondition(false));
            query.Append(")");

            return query.ToString();
        }

        /// <summary>
        /// Both callers in this class call this without an option, so WrapWithLimit always receives
        /// null here.
        /// </summary>
        private string GetSelectTextWrapped(IOption option = null)
        {
            // The aliases match the TerminalPendingRepositoryDto property names, which Dapper uses
            // to map columns when reading.
            var select = @"
SELECT tp_id as Id
      ,tp_source as Source
      ,tp_vendor_id as VendorId
      ,tp_serial_number as SerialNumber
      ,tp_machine_number as MachineNumber
      ,tp_reported as Reported
      ,tp_ignore as Ignore
      ,tp_terminal_type as TerminalType
  FROM terminals_pending
";

            return select.WrapWithLimit(option);
        }

        public bool InsertTerminalPending(string serialNumber, DateTime reported, string vendorId, IDbTransaction trx = null)
        {
            // Only the serial number, reported time and vendor id are written. The other columns
            // read by the select, such as source, machine number, ignore and terminal type, are
            // not set by this insert.
            var query = @"INSERT INTO 
                            terminals_pending (tp_serial_number, tp_reported, tp_vendor_id) 
                            values (@SerialNumber, @Reported, @VendorId)";

            int resCount = 0;
            try
            {
                if (trx == null)
                {
                    using (var connection = Connection.Connection())
                    {
                        using (var transaction = connection.BeginTransaction())
                        {
                            resCount = InsertTerminalPendingExecute(serialNumber, reported, vendorId, query, transaction);
                            transaction.Commit();
                        }
                    }
                }
                else
                {
                    resCount = InsertTerminalPendingExecute(serialNumber, reported, vendorId, query, trx);
                }
            }
            catch (Exception e)
            {
                _logger?.Exception(e);
                throw;
            }

            // A single-row insert returns 1 from Execute, giving true. Unlike delete, a count of
            // zero returns false rather than throwing.
            return resCount > 0;
        }

        private static int InsertTerminalPendingExecute(string serialNumber, DateTime reported, string vendorId,
            string sqlToInsert, IDbTransaction tr)
        {
            // The property names must match the @SerialNumber, @Reported and @VendorId
            // placeholders, because Dapper binds parameters by name.
            var anonymousParams = new
            {
                SerialNumber = serialNumber,
                Reported = reported,
                VendorId = vendorId
            };

            return tr.Connection.Execute(
                sqlToInsert,
                anonymousParams,
                transaction: tr);
        }
    }
}
