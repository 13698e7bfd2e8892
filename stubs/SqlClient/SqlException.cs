// Stands in for SQL Server, which cannot be had here: the failure of a statement, carrying SQLite's message
// and error code.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace System.Data.SqlClient
{
    public sealed class SqlException : DbException
    {
        internal SqlException(string message, int number, Exception innerException)
            : base(message, innerException)
        {
            // Number holds SQLite's error code, where SqlClient gives the SQL Server error number.
            Number = number;
            Errors = new SqlErrorCollection(new SqlError(number, message));
        }

        public int Number { get; }

        public SqlErrorCollection Errors { get; }
    }

    public sealed class SqlErrorCollection : IEnumerable
    {
        private readonly List<SqlError> errors;

        internal SqlErrorCollection(params SqlError[] errors)
        {
            this.errors = new List<SqlError>(errors);
        }

        public int Count => errors.Count;

        public IEnumerator GetEnumerator() => errors.GetEnumerator();
    }

    public sealed class SqlError
    {
        internal SqlError(int number, string message)
        {
            Number = number;
            Message = message;
        }

        public int Number { get; }

        public string Message { get; }
    }
}
