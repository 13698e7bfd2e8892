using System;
using System.Data.SqlClient;
using System.IO;

namespace Peltavex.Tests
{
    /// <summary>
    /// A fresh database file with the schema of PeltavexDataLayer/Database/PeltavexDB.sql,
    /// deleted again when the test ends.
    /// </summary>
    public sealed class TestDatabase : IDisposable
    {
        private readonly string path = Path.Combine(Path.GetTempPath(), "peltavex-" + Guid.NewGuid().ToString("N") + ".db");

        public TestDatabase()
        {
            ConnectionString = "Data Source=" + path + ";Pooling=False";
            Execute(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Database", "PeltavexDB.sql")));
        }

        public string ConnectionString { get; }

        /// <summary>
        /// Runs the test's own SQL, for rows that no code of the project writes.
        /// </summary>
        public void Execute(string sql, params (string Name, object Value)[] parameters)
        {
            using (var connection = new SqlConnection(ConnectionString))
            using (var command = new SqlCommand(sql, connection))
            {
                foreach (var parameter in parameters)
                {
                    command.Parameters.AddWithValue(parameter.Name, parameter.Value);
                }

                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        public object Scalar(string sql)
        {
            using (var connection = new SqlConnection(ConnectionString))
            using (var command = new SqlCommand(sql, connection))
            {
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        public void Dispose()
        {
            File.Delete(path);
        }
    }
}
