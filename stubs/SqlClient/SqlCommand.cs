// Stands in for SQL Server, which cannot be had here: runs a T-SQL command on SQLite. The text is rewritten
// by TSqlTranslator; its statements run in order on the command's connection and transaction, and the
// rows of the statements that return rows are gathered for the reader and ExecuteScalar.
using System.Collections.Generic;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
    public sealed class SqlCommand : DbCommand
    {
        private readonly SqlParameterCollection parameters = new SqlParameterCollection();
        private SqlConnection connection;
        private SqlTransaction transaction;

        public SqlCommand()
        {
        }

        public SqlCommand(string cmdText)
        {
            CommandText = cmdText;
        }

        public SqlCommand(string cmdText, SqlConnection connection)
        {
            CommandText = cmdText;
            this.connection = connection;
        }

        public SqlCommand(string cmdText, SqlConnection connection, SqlTransaction transaction)
            : this(cmdText, connection)
        {
            this.transaction = transaction;
        }

        public override string CommandText { get; set; }

        public override int CommandTimeout { get; set; } = 30;

        public override CommandType CommandType { get; set; } = CommandType.Text;

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new SqlConnection Connection
        {
            get { return connection; }
            set { connection = value; }
        }

        public new SqlParameterCollection Parameters => parameters;

        public new SqlTransaction Transaction
        {
            get { return transaction; }
            set { transaction = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { connection = (SqlConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection => parameters;

        protected override DbTransaction DbTransaction
        {
            get { return transaction; }
            set { transaction = (SqlTransaction)value; }
        }

        /// <summary>
        /// Does nothing here, unlike SqlClient, which asks the server to stop a running command;
        /// every statement has already run by the time an Execute call returns.
        /// </summary>
        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        public new SqlParameter CreateParameter()
        {
            return new SqlParameter();
        }

        protected override DbParameter CreateDbParameter()
        {
            return CreateParameter();
        }

        public override int ExecuteNonQuery()
        {
            int affected;
            Run(out affected);
            return affected;
        }

        public override object ExecuteScalar()
        {
            int affected;
            List<SqlDataReader.ResultSet> results = Run(out affected);

            if (results.Count == 0 || results[0].Rows.Count == 0 || results[0].Names.Length == 0)
            {
                return null;
            }

            return results[0].Rows[0][0];
        }

        public new SqlDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public new SqlDataReader ExecuteReader(CommandBehavior behavior)
        {
            int affected;
            List<SqlDataReader.ResultSet> results = Run(out affected);
            // Only CloseConnection is acted on; other flags, such as SchemaOnly, which SqlClient
            // honours, are ignored and every row is returned.
            bool closeConnection = (behavior & CommandBehavior.CloseConnection) != 0;
            return new SqlDataReader(results, affected, closeConnection ? connection : null);
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return ExecuteReader(behavior);
        }

        private List<SqlDataReader.ResultSet> Run(out int affected)
        {
            if (connection == null || connection.State != ConnectionState.Open)
            {
                throw new InvalidOperationException("ExecuteReader requires an open and available Connection.");
            }

            List<SqlDataReader.ResultSet> results = new List<SqlDataReader.ResultSet>();
            affected = -1;
            // CommandType is ignored: CommandText is always translated and run as T-SQL text,
            // whereas SqlClient runs it as a procedure name when CommandType is StoredProcedure.
            RunSteps(TSqlTranslator.Translate(CommandText), results, ref affected);
            return results;
        }

        private void RunSteps(List<SqlStep> steps, List<SqlDataReader.ResultSet> results, ref int affected)
        {
            foreach (SqlStep step in steps)
            {
                if (step is ConditionStep condition)
                {
                    List<SqlDataReader.ResultSet> test = new List<SqlDataReader.ResultSet>();
                    int ignored = -1;
                    RunStatement(condition.Condition, test, ref ignored);
                    bool holds = Convert.ToInt64(test[0].Rows[0][0]) != 0;
                    RunSteps(holds ? condition.Then : condition.Else, results, ref affected);
                }
                else
                {
                    RunStatement((StatementStep)step, results, ref affected);
                }
            }
        }

        private void RunStatement(StatementStep statement, List<SqlDataReader.ResultSet> results, ref int affected)
        {
            using (SqliteCommand command = connection.Inner.CreateCommand())
            {
                command.CommandText = statement.Sql;
                // Nothing checks that a transaction pending on the connection is set on this
                // command, whereas SqlClient throws InvalidOperationException when it is not.
                command.Transaction = transaction?.Inner;
                command.CommandTimeout = CommandTimeout;

                // SQLite matches parameter names by case; SQL Server does not, so each name is bound as
                // the statement spells it. A parameter whose Value is null counts as not supplied, as
                // in SQL Server, and SQLite refuses the statement.
                foreach (string name in statement.ParameterNames)
                {
                    int index = parameters.IndexOf(name);

                    if (index >= 0 && parameters[index].Value != null)
                    {
                        command.Parameters.AddWithValue(name, parameters[index].StoredValue());
                    }
                }

                SqliteDataReader reader;

                try
                {
                    reader = command.ExecuteReader();
                }
                catch (SqliteException ex)
                {
                    throw new SqlException(ex.Message, ex.SqliteErrorCode, ex);
                }

                using (reader)
                {
                    if (reader.FieldCount > 0)
                    {
                        results.Add(SqlDataReader.ResultSet.Load(reader));
                    }

                    reader.Close();

                    if (reader.RecordsAffected >= 0)
                    {
                        affected = Math.Max(affected, 0) + reader.RecordsAffected;
                    }
                }
            }
        }
    }
}
