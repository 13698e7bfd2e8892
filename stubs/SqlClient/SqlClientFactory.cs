// Stands in for SQL Server, which cannot be had here: the provider factory through which Entity Framework
// creates this replacement's connections, commands and parameters.
using System.Data.Common;

namespace System.Data.SqlClient
{
    public sealed class SqlClientFactory : DbProviderFactory
    {
        public static readonly SqlClientFactory Instance = new SqlClientFactory();

        private SqlClientFactory()
        {
        }

        public override DbCommand CreateCommand() => new SqlCommand();

        public override DbConnection CreateConnection() => new SqlConnection();

        public override DbParameter CreateParameter() => new SqlParameter();

        public override DbDataAdapter CreateDataAdapter() => new SqlDataAdapter();
    }
}
