// Stands in for SQL Server, which cannot be had here: a command parameter, with the conversion of its value
// into what SQLite stores (see SqlValues).
using System.Data.Common;

namespace System.Data.SqlClient
{
    public sealed class SqlParameter : DbParameter
    {
        private SqlDbType? sqlDbType;

        public SqlParameter()
        {
        }

        public SqlParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public SqlParameter(string parameterName, SqlDbType dbType)
            : this(parameterName, dbType, 0)
        {
        }

        public SqlParameter(string parameterName, SqlDbType dbType, int size)
        {
            ParameterName = parameterName;
            sqlDbType = dbType;
            Size = size;
        }

        public SqlDbType SqlDbType
        {
            get { return sqlDbType ?? SqlValues.InferType(Value); }
            set { sqlDbType = value; }
        }

        public override DbType DbType
        {
            get { return SqlValues.ToDbType(SqlDbType); }
            set { sqlDbType = SqlValues.FromDbType(value); }
        }

        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;

        public override bool IsNullable { get; set; }

        public override string ParameterName { get; set; }

        public override int Size { get; set; }

        public override string SourceColumn { get; set; }

        public override bool SourceColumnNullMapping { get; set; }

        public override object Value { get; set; }

        /// <summary>
        /// Named by Entity Framework's SQL Server provider for user-defined types, which SQLite does not
        /// have; it is kept and not used.
        /// </summary>
        public string UdtTypeName { get; set; }

        public override void ResetDbType()
        {
            sqlDbType = null;
        }

        /// <summary>
        /// The value as SQLite stores it: an explicit SqlDbType converts it first, as SQL Server would.
        /// </summary>
        internal object StoredValue()
        {
            return SqlValues.ToStored(Value, sqlDbType, Size);
        }
    }
}
