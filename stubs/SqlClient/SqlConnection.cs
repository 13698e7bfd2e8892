// Stands in for SQL Server, which cannot be had here: a SqlConnection that opens the SQLite file named by
// "Data Source=<path>" through Microsoft.Data.Sqlite.
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
    public sealed class SqlConnection : DbConnection
    {
        internal readonly SqliteConnection Inner;

        public SqlConnection()
            : this(string.Empty)
        {
        }

        public SqlConnection(string connectionString)
        {
            Inner = new SqliteConnection(connectionString);
            Inner.StateChange += (sender, e) => OnStateChange(e);
        }

        public override string ConnectionString
        {
            get { return Inner.ConnectionString; }
            set { Inner.ConnectionString = value; }
        }

        public override string Database => Inner.Database;

        public override string DataSource => Inner.DataSource;

        /// <summary>
        /// The SQL Server version whose T-SQL this replacement accepts (2012), as callers such as
        /// Entity Framework's SQL Server provider read it.
        /// </summary>
        public override string ServerVersion => "11.00.0000";

        public override ConnectionState State => Inner.State;

        protected override DbProviderFactory DbProviderFactory => SqlClientFactory.Instance;

        public override void Open()
        {
            Inner.Open();
        }

        public override void Close()
        {
            Inner.Close();
        }

        public override void ChangeDatabase(string databaseName)
        {
            Inner.ChangeDatabase(databaseName);
        }

        public new SqlTransaction BeginTransaction()
        {
            return new SqlTransaction(this, Inner.BeginTransaction());
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new SqlTransaction(this, Inner.BeginTransaction(isolationLevel));
        }

        public new SqlCommand CreateCommand()
        {
            return new SqlCommand(null, this);
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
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
}
