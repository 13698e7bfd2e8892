// Stands in for SQL Server, which cannot be had here: the parameters of a SqlCommand.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace System.Data.SqlClient
{
    public sealed class SqlParameterCollection : DbParameterCollection
    {
        private readonly List<SqlParameter> items = new List<SqlParameter>();

        public new SqlParameter this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }

        public new SqlParameter this[string parameterName]
        {
            // A name that is not found makes IndexOf return -1, so this throws
            // ArgumentOutOfRangeException here, whereas SqlClient throws IndexOutOfRangeException.
            get { return items[IndexOf(parameterName)]; }
            set { items[IndexOf(parameterName)] = value; }
        }

        public override int Count => items.Count;

        public override object SyncRoot => ((ICollection)items).SyncRoot;

        public SqlParameter Add(SqlParameter value)
        {
            // This stub adds any value, null and duplicates included, whereas SqlClient throws
            // ArgumentNullException for null and ArgumentException for a parameter already held by
            // another collection.
            items.Add(value);
            return value;
        }

        public SqlParameter Add(string parameterName, SqlDbType sqlDbType)
        {
            return Add(new SqlParameter(parameterName, sqlDbType));
        }

        public SqlParameter Add(string parameterName, SqlDbType sqlDbType, int size)
        {
            return Add(new SqlParameter(parameterName, sqlDbType, size));
        }

        public SqlParameter AddWithValue(string parameterName, object value)
        {
            return Add(new SqlParameter(parameterName, value));
        }

        public override int Add(object value)
        {
            items.Add((SqlParameter)value);
            return items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
            {
                Add(value);
            }
        }

        public override void Clear()
        {
            items.Clear();
        }

        public override bool Contains(object value)
        {
            return items.Contains((SqlParameter)value);
        }

        public override bool Contains(string value)
        {
            return IndexOf(value) >= 0;
        }

        public override void CopyTo(Array array, int index)
        {
            ((ICollection)items).CopyTo(array, index);
        }

        public override IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        public override int IndexOf(object value)
        {
            return items.IndexOf((SqlParameter)value);
        }

        /// <summary>
        /// Names match without regard to case or to a leading '@', as in SQL Server.
        /// </summary>
        public override int IndexOf(string parameterName)
        {
            string wanted = (parameterName ?? string.Empty).TrimStart('@');

            return items.FindIndex(p => string.Equals(
                (p.ParameterName ?? string.Empty).TrimStart('@'),
                wanted,
                StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value)
        {
            items.Insert(index, (SqlParameter)value);
        }

        public override void Remove(object value)
        {
            // A parameter that is not in the list is silently ignored here, whereas SqlClient
            // throws ArgumentException.
            items.Remove((SqlParameter)value);
        }

        public override void RemoveAt(int index)
        {
            items.RemoveAt(index);
        }

        public override void RemoveAt(string parameterName)
        {
            items.RemoveAt(IndexOf(parameterName));
        }

        protected override DbParameter GetParameter(int index)
        {
            return items[index];
        }

        protected override DbParameter GetParameter(string parameterName)
        {
            return this[parameterName];
        }

        protected override void SetParameter(int index, DbParameter value)
        {
            items[index] = (SqlParameter)value;
        }

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            this[parameterName] = (SqlParameter)value;
        }
    }
}
