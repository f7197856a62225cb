/*
 * Runs a queue of boolean database operations inside one transaction and commits only if every
 * queued operation returns true. BeginTransaction must be called before AddOperation or
 * AddOperations, because it opens the connection from the adapter, starts the transaction and
 * creates the operation list. Execute then runs the operations in the order they were added, and
 * Dispose releases the transaction and the connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Bralavia.Core.Interfaces;
using Bralavia.Business.Terminal.Interfaces.Interfaces;

namespace Bralavia.Business.Terminal.Adapters.MoveToCore
{
    public sealed class  TransactionWrapper : IDisposable, ITransactionWrapper
    {
        private IDbConnection _connection;
        private IDbTransaction _transaction;
        private List<Func<bool>> _operations;
        public IDbTransaction Transaction => _transaction;
        public IWgdbConnectionAdapter ConnectionAdapter { get; }

        public TransactionWrapper(IWgdbConnectionAdapter connectionAdapter)
        {
            ConnectionAdapter = connectionAdapter;
        }
        public ITransactionWrapper BeginTransaction()
        {
            // While a transaction is open, repeated calls reuse it and keep the queued operations;
            // after Dispose clears the field, the next call opens a fresh connection.
            if (_transaction == null)
            {
                _connection = ConnectionAdapter.Connection();
                _transaction = _connection.BeginTransaction();
                _operations = new List<Func<bool>>();
            }
            return this;
        }

        public void AddOperations(params Func<bool>[] args)
        {
            _operations.AddRange(args.ToList());
        }

        public void AddOperation(Func<bool> action)
        {
            _operations.Add(action);
        }

        public bool Execute()
        {
            foreach (var operation in _operations)
            {
                // The first false stops the run, so later operations never execute and nothing is
                // committed.
                if (!operation())
                {
                    return false;
                }

            }
            _transaction.Commit();
            return true;
        }

        public void Dispose()
        {
            // Disposing without a commit leaves the provider to roll back the open transaction;
            // the connection BeginTransaction opened is closed with it.
            _transaction?.Dispose();
            _connection?.Dispose();
            _transaction = null;
            _connection = null;
        }
    }
}
