// Stand-in for a SQL Server connection: wraps an Npgsql connection so that Dapper and the
// repositories run their T-SQL through TSqlRewriter, and a unique-key violation surfaces as the
// SqlException number 2601 SQL Server raises.
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Reflection;
using Npgsql;

namespace Bralavia.Database
{
    internal sealed class TSqlConnection : DbConnection
    {
        internal readonly NpgsqlConnection Inner;

        public TSqlConnection(NpgsqlConnection inner)
        {
            Inner = inner;
        }

        public override string ConnectionString
        {
            get { return Inner.ConnectionString; }
            set { Inner.ConnectionString = value; }
        }

        public override string Database => Inner.Database;

        public override string DataSource => Inner.DataSource;

        public override string ServerVersion => Inner.ServerVersion;

        public override ConnectionState State => Inner.State;

        public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);

        public override void Open() => Inner.Open();

        public override void Close() => Inner.Close();

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new TSqlTransaction(this, Inner.BeginTransaction(isolationLevel));
        }

        protected override DbCommand CreateDbCommand()
        {
            return new TSqlCommand(this, Inner.CreateCommand());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Inner.Dispose();
            }

            base.Dispose(disposing);
        }
    }

    internal sealed class TSqlTransaction : DbTransaction
    {
        private readonly TSqlConnection _connection;

        internal readonly NpgsqlTransaction Inner;

        public TSqlTransaction(TSqlConnection connection, NpgsqlTransaction inner)
        {
            _connection = connection;
            Inner = inner;
        }

        protected override DbConnection DbConnection => _connection;

        public override IsolationLevel IsolationLevel => Inner.IsolationLevel;

        public override void Commit() => Inner.Commit();

        public override void Rollback() => Inner.Rollback();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Inner.Dispose();
            }

            base.Dispose(disposing);
        }
    }

    internal sealed class TSqlCommand : DbCommand
    {
        private readonly NpgsqlCommand _inner;

        private TSqlConnection _connection;

        private TSqlTransaction _transaction;

        public TSqlCommand(TSqlConnection connection, NpgsqlCommand inner)
        {
            _connection = connection;
            _inner = inner;
        }

        public override string CommandText { get; set; }

        public override int CommandTimeout
        {
            get { return _inner.CommandTimeout; }
            set { _inner.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return _inner.CommandType; }
            set { _inner.CommandType = value; }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return _inner.UpdatedRowSource; }
            set { _inner.UpdatedRowSource = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return _connection; }
            set
            {
                _connection = (TSqlConnection)value;
                _inner.Connection = _connection?.Inner;
            }
        }

        protected override DbTransaction DbTransaction
        {
            get { return _transaction; }
            set
            {
                _transaction = (TSqlTransaction)value;
                _inner.Transaction = _transaction?.Inner;
            }
        }

        protected override DbParameterCollection DbParameterCollection => _inner.Parameters;

        public override void Cancel() => _inner.Cancel();

        public override void Prepare() => _inner.Prepare();

        protected override DbParameter CreateDbParameter() => _inner.CreateParameter();

        public override int ExecuteNonQuery()
        {
            try
            {
                Ready();
                return _inner.ExecuteNonQuery();
            }
            catch (PostgresException ex) when (ex.SqlState == PostgresErrorCodes.UniqueViolation)
            {
                // Only a unique violation becomes a SqlException; every other PostgresException
                // passes through unchanged, whereas SqlClient raises SqlException for any server
                // error. SQL Server reports a primary key or unique constraint duplicate as 2627,
                // but here it comes out as 2601 as well.
                throw DuplicateKey(ex);
            }
        }

        public override object ExecuteScalar()
        {
            try
            {
                Ready();
                return _inner.ExecuteScalar();
            }
            catch (PostgresException ex) when (ex.SqlState == PostgresErrorCodes.UniqueViolation)
            {
                throw DuplicateKey(ex);
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            try
            {
                Ready();
                return _inner.ExecuteReader(behavior);
            }
            catch (PostgresException ex) when (ex.SqlState == PostgresErrorCodes.UniqueViolation)
            {
                throw DuplicateKey(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _inner.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Rewrites the text, and gives UTC date values the Unspecified kind: SQL Server stores the
        /// clock value whatever the kind, while Npgsql refuses a UTC value for a timestamp column.
        /// </summary>
        private void Ready()
        {
            // Unlike SqlCommand, which sends the text as written, a Text command runs only after
            // TSqlRewriter turns it into PostgreSQL. CommandText still reads back as it was set.
            _inner.CommandText = CommandType == CommandType.Text ? TSqlRewriter.Rewrite(CommandText) : CommandText;
            foreach (NpgsqlParameter parameter in _inner.Parameters)
            {
                if (parameter.Value is DateTime date && date.Kind == DateTimeKind.Utc)
                {
                    parameter.Value = DateTime.SpecifyKind(date, DateTimeKind.Unspecified);
                }
            }
        }

        /// <summary>
        /// The SqlException SQL Server raises for a duplicate key in a unique index (number 2601).
        /// SqlException has no public constructor, so it is built as System.Data.SqlClient does.
        /// </summary>
        private static SqlException DuplicateKey(PostgresException ex)
        {
            const BindingFlags Internal = BindingFlags.NonPublic | BindingFlags.Instance;
            var error = (SqlError)Activator.CreateInstance(typeof(SqlError), Internal, null,
                new object[] { 2601, (byte)1, (byte)14, "", ex.MessageText, "", 0, null }, null);
            var errors = (SqlErrorCollection)Activator.CreateInstance(typeof(SqlErrorCollection), true);
            typeof(SqlErrorCollection).GetMethod("Add", Internal).Invoke(errors, new object[] { error });
            var create = typeof(SqlException).GetMethod("CreateException", BindingFlags.NonPublic | BindingFlags.Static, null,
                new[] { typeof(SqlErrorCollection), typeof(string), typeof(Guid), typeof(Exception) }, null);

            return (SqlException)create.Invoke(null, new object[] { errors, "", Guid.Empty, ex });
        }
    }
}
