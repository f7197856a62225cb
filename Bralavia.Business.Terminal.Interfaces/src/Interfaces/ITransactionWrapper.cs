using System;
using System.Data;
using Bralavia.Core.Interfaces;

namespace Bralavia.Business.Terminal.Interfaces.Interfaces
{
    /// <summary>
    /// Queues operations and runs them in one transaction, committing only if all succeed.
    /// Disposing it without a commit rolls the transaction back.
    /// </summary>
    public interface ITransactionWrapper : IDisposable
    {
        IDbTransaction Transaction { get; }

        IWgdbConnectionAdapter ConnectionAdapter { get; }

        /// <summary>
        /// Opens the transaction, or keeps the one already open.
        /// </summary>
        ITransactionWrapper BeginTransaction();

        void AddOperations(params Func<bool>[] args);

        void AddOperation(Func<bool> action);

        /// <summary>
        /// Runs the operations in order, stops at the first that returns false, and commits only
        /// when all returned true.
        /// </summary>
        bool Execute();
    }
}
