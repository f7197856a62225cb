/*
 * Declares storage for pending terminals. Each method takes an optional IDbTransaction, so a
 * pending lookup, delete or insert can share one transaction with other writes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bralavia.Business.Terminal.Interfaces.Dtos.Internal;
using Bralavia.Core.Interfaces.Filters;

namespace Bralavia.Business.Terminal.Interfaces.Interfaces
{
    /// <summary>
    /// Reads, adds and removes pending terminals (machines reported but not yet registered).
    /// </summary>
    public interface ITerminalPendingRepository
    {
        TerminalPendingRepositoryDto GetTerminalPendingById(int id, IDbTransaction trx = null);

        TerminalPendingRepositoryDto GetTerminalPendingBySerialNumber(string serialNumber, IDbTransaction trx = null);

        IEnumerable<TerminalPendingRepositoryDto> GetTerminalPendingList(ICriteria<IFilter, IOption> terminalPendingCriteria, IDbTransaction trx = null);

        bool DeleteTerminalPendingById(int id, IDbTransaction trx = null);

        bool DeleteTerminalPending(ICriteria<IFilter, IOption> terminalPendingCriteria, IDbTransaction trx = null);

        /// <summary>
        /// Takes only the serial number, the report time and the vendor id. The row's Source,
        /// MachineNumber, Ignore and TerminalType are not set through this call.
        /// </summary>
        bool InsertTerminalPending(string serialNumber, DateTime reported, string vendorId, IDbTransaction trx = null);
    }
}
