// Stands in for SQL Server, which cannot be had here: reads the result sets that a SqlCommand gathered
// from SQLite, each column typed after its declared SQL Server type.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
    /// <summary>
    /// All rows of every result set are read from SQLite and held in memory before this reader is
    /// made, unlike SqlClient, which fetches rows from the server as Read advances.
    /// </summary>
    public sealed class SqlDataReader : DbDataReader
    {
        private readonly List<ResultSet> results;
        private readonly int recordsAffected;
        private readonly SqlConnection connectionToClose;
        private int resultIndex;
        private int rowIndex = -1;
        private bool closed;

        internal SqlDataReader(List<ResultSet> results, int recordsAffected, SqlConnection connectionToClose)
        {
            this.results = results;
            this.recordsAffected = recordsAffected;
            this.connectionToClose = connectionToClose;
        }

        private ResultSet Current => resultIndex < results.Count ? results[resultIndex] : ResultSet.Empty;

        public override object this[int ordinal] => GetValue(ordinal);

        public override object this[string name] => GetValue(GetOrdinal(name));

        public override int Depth => 0;

        public override int FieldCount => Current.Names.Length;

        public override bool HasRows => Current.Rows.Count > 0;

        public override bool IsClosed => closed;

        public override int RecordsAffected => recordsAffected;

        public override bool Read()
        {
            if (rowIndex + 1 >= Current.Rows.Count)
            {
                rowIndex = Current.Rows.Count;
                return false;
            }

            rowIndex++;
            return true;
        }

        public override bool NextResult()
        {
            if (resultIndex + 1 >= results.Count)
            {
                resultIndex = results.Count;
                return false;
            }

            resultIndex++;
            rowIndex = -1;
            return true;
        }

        public override void Close()
        {
            if (!closed)
            {
                closed = true;
                connectionToClose?.Close();
            }
        }

        public override string GetName(int ordinal) => Current.Names[ordinal];

        public override int GetOrdinal(string name)
        {
            int index = Array.IndexOf(Current.Names, name);

            if (index < 0)
            {
                index = Array.FindIndex(Current.Names, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
            }

            if (index < 0)
            {
                throw new IndexOutOfRangeException(name);
            }

            return index;
        }

        /// <summary>
        /// A column with no declared type gets a type guessed from its values (long and double
        /// mixed give double, other mixes or only nulls give object), whereas SqlClient always
        /// reports the type the server gives for the column.
        /// </summary>
        public override Type GetFieldType(int ordinal) => Current.Types[ordinal];

        public override string GetDataTypeName(int ordinal) => Current.TypeNames[ordinal];

        public override object GetValue(int ordinal)
        {
            if (rowIndex < 0 || rowIndex >= Current.Rows.Count)
            {
                throw new InvalidOperationException("No row is current: call Read first.");
            }

            return Current.Rows[rowIndex][ordinal];
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);

            for (int i = 0; i < count; i++)
            {
                values[i] = GetValue(i);
            }

            return count;
        }

        public override bool IsDBNull(int ordinal) => GetValue(ordinal) == DBNull.Value;

        public override bool GetBoolean(int ordinal) => (bool)GetValue(ordinal);

        /// <summary>
        /// These getters go through Convert, so a value of another numeric type is accepted (or
        /// throws OverflowException when out of range), whereas SqlClient throws
        /// InvalidCastException when the column's type does not match the getter.
        /// </summary>
        public override byte GetByte(int ordinal) => Convert.ToByte(GetValue(ordinal));

        public override char GetChar(int ordinal) => Convert.ToChar(GetValue(ordinal));

        public override DateTime GetDateTime(int ordinal) => (DateTime)GetValue(ordinal);

        public override decimal GetDecimal(int ordinal) => Convert.ToDecimal(GetValue(ordinal));

        public override double GetDouble(int ordinal) => Convert.ToDouble(GetValue(ordinal));

        public override float GetFloat(int ordinal) => Convert.ToSingle(GetValue(ordinal));

        public override Guid GetGuid(int ordinal) => (Guid)GetValue(ordinal);

        public override short GetInt16(int ordinal) => Convert.ToInt16(GetValue(ordinal));

        public override int GetInt32(int ordinal) => Convert.ToInt32(GetValue(ordinal));

        public override long GetInt64(int ordinal) => Convert.ToInt64(GetValue(ordinal));

        public override string GetString(int ordinal) => (string)GetValue(ordinal);

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            byte[] data = (byte[])GetValue(ordinal);

            if (buffer == null)
            {
                return data.Length;
            }

            int count = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            Array.Copy(data, dataOffset, buffer, bufferOffset, count);
            return count;
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            string data = GetString(ordinal);

            if (buffer == null)
            {
                return data.Length;
            }

            int count = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            data.CopyTo((int)dataOffset, buffer, bufferOffset, count);
            return count;
        }

        public override IEnumerator GetEnumerator() => new DbEnumerator(this);

        /// <summary>
        /// The rows of one statement, read whole from SQLite.
        /// </summary>
        internal sealed class ResultSet
        {
            internal static readonly ResultSet Empty = new ResultSet
            {
                Names = new string[0],
                Types = new Type[0],
                TypeNames = new string[0]
            };

            internal string[] Names;
            internal Type[] Types;
            internal string[] TypeNames;
            internal readonly List<object[]> Rows = new List<object[]>();

            internal static ResultSet Load(SqliteDataReader reader)
            {
                int count = reader.FieldCount;
                ResultSet set = new ResultSet
                {
                    Names = new string[count],
                    Types = new Type[count],
                    TypeNames = new string[count]
                };

                for (int i = 0; i < count; i++)
                {
                    set.Names[i] = reader.GetName(i);
                    set.TypeNames[i] = reader.GetDataTypeName(i).Trim();
                    set.Types[i] = SqlValues.TypeOfDeclared(set.TypeNames[i]);
                }

                while (reader.Read())
                {
                    object[] row = new object[count];
                    reader.GetValues(row);
                    set.Rows.Add(row);
                }

                for (int i = 0; i < count; i++)
                {
                    if (set.Types[i] == null)
                    {
                        set.Types[i] = TypeOfValues(set.Rows, i);
                    }

                    foreach (object[] row in set.Rows)
                    {
                        row[i] = SqlValues.FromStored(row[i], set.Types[i]);
                    }
                }

                return set;
            }

            /// <summary>
            /// An expression has no declared type: its stored values decide, whole and real numbers
            /// mixed giving double.
            /// </summary>
            private static Type TypeOfValues(List<object[]> rows, int ordinal)
            {
                Type found = null;

                foreach (object[] row in rows)
                {
                    Type type = row[ordinal] == DBNull.Value ? null : row[ordinal].GetType();

                    if (type == null || type == found)
                    {
                        continue;
                    }

                    if (found == null)
                    {
                        found = type;
                    }
                    else if ((found == typeof(long) || found == typeof(double)) && (type == typeof(long) || type == typeof(double)))
                    {
                        found = typeof(double);
                    }
                    else
                    {
                        return typeof(object);
                    }
                }

                return found ?? typeof(object);
            }
        }
    }
}
