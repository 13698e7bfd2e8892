// Stands in for SQL Server, which cannot be had here: how values cross between .NET and SQLite.
// Parameters are stored in SQLite's terms (dates as sortable text, decimals as REAL, bits as 0/1, GUIDs
// as text); values read back are given the .NET type of the column's declared SQL Server type.
using System.Globalization;

namespace System.Data.SqlClient
{
    internal static class SqlValues
    {
        /// <summary>
        /// The one text format of stored dates; GETDATE() gives the same format, so dates sort in time
        /// order as text.
        /// </summary>
        internal const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";

        internal static object ToStored(object value, SqlDbType? type, int size)
        {
            if (value == null || value == DBNull.Value)
            {
                return DBNull.Value;
            }

            switch (type)
            {
                case SqlDbType.BigInt:
                case SqlDbType.Int:
                case SqlDbType.SmallInt:
                case SqlDbType.TinyInt:
                    // SQL Server checks a parameter against the range of its integer type, but
                    // here any value that fits a long is stored, so 300 passed as TinyInt is
                    // accepted.
                    return Convert.ToInt64(value, CultureInfo.InvariantCulture);
                case SqlDbType.Bit:
                    return Convert.ToBoolean(value, CultureInfo.InvariantCulture) ? 1L : 0L;
                case SqlDbType.Decimal:
                case SqlDbType.Money:
                case SqlDbType.SmallMoney:
                case SqlDbType.Float:
                case SqlDbType.Real:
                    // Decimal and money values become doubles, which keep about 15 to 17
                    // significant digits, whereas SQL Server's decimal keeps up to 38.
                    return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                case SqlDbType.DateTime:
                case SqlDbType.DateTime2:
                case SqlDbType.SmallDateTime:
                case SqlDbType.Date:
                    // Date keeps the time of day and SmallDateTime keeps its seconds here, whereas
                    // SQL Server drops the time from date and rounds smalldatetime to the minute.
                    return Convert.ToDateTime(value, CultureInfo.InvariantCulture).ToString(DateFormat, CultureInfo.InvariantCulture);
                case SqlDbType.NVarChar:
                case SqlDbType.VarChar:
                case SqlDbType.NChar:
                case SqlDbType.Char:
                case SqlDbType.NText:
                case SqlDbType.Text:
                    // SQL Server cuts a string parameter to its declared size.
                    string text = Convert.ToString(value, CultureInfo.InvariantCulture);
                    return size > 0 && text.Length > size ? text.Substring(0, size) : text;
                case SqlDbType.UniqueIdentifier:
                    return value is Guid guid ? guid.ToString() : Guid.Parse(value.ToString()).ToString();
            }

            switch (value)
            {
                case DateTime date:
                    return date.ToString(DateFormat, CultureInfo.InvariantCulture);
                case decimal number:
                    return (double)number;
                case bool flag:
                    return flag ? 1L : 0L;
                case Guid guid:
                    return guid.ToString();
                case Enum item:
                    return Convert.ToInt64(item, CultureInfo.InvariantCulture);
                case char letter:
                    return letter.ToString();
                case TimeSpan time:
                    return time.ToString("c", CultureInfo.InvariantCulture);
            }

            return value;
        }

        /// <summary>
        /// The .NET type of a declared SQL Server column type, or null where SQLite reports no declared
        /// type (an expression) and the stored value decides.
        /// </summary>
        internal static Type TypeOfDeclared(string declaredType)
        {
            switch ((declaredType ?? string.Empty).ToUpperInvariant())
            {
                case "INT": return typeof(int);
                case "BIGINT": return typeof(long);
                case "SMALLINT": return typeof(short);
                case "TINYINT": return typeof(byte);
                case "BIT": return typeof(bool);
                case "DECIMAL":
                case "NUMERIC":
                case "MONEY":
                case "SMALLMONEY": return typeof(decimal);
                case "FLOAT": return typeof(double);
                case "DATETIME":
                case "DATETIME2":
                case "SMALLDATETIME":
                case "DATE": return typeof(DateTime);
                case "TIME": return typeof(TimeSpan);
                case "NVARCHAR":
                case "VARCHAR":
                case "NCHAR":
                case "CHAR":
                case "NTEXT": return typeof(string);
                case "VARBINARY":
                case "BINARY":
                case "IMAGE": return typeof(byte[]);
                case "UNIQUEIDENTIFIER": return typeof(Guid);
                default: return null;
            }
        }

        internal static object FromStored(object raw, Type type)
        {
            if (raw == null || raw == DBNull.Value)
            {
                return DBNull.Value;
            }

            if (type == null || type == typeof(object) || type.IsInstanceOfType(raw))
            {
                return raw;
            }

            CultureInfo culture = CultureInfo.InvariantCulture;

            if (type == typeof(bool))
            {
                return raw is string text
                    ? text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase)
                    : Convert.ToInt64(raw, culture) != 0;
            }

            if (type == typeof(DateTime))
            {
                return DateTime.Parse(Convert.ToString(raw, culture), culture);
            }

            if (type == typeof(Guid))
            {
                return raw is byte[] bytes ? new Guid(bytes) : Guid.Parse(Convert.ToString(raw, culture));
            }

            if (type == typeof(TimeSpan))
            {
                return TimeSpan.Parse(Convert.ToString(raw, culture), culture);
            }

            return Convert.ChangeType(raw, type, culture);
        }

        internal static SqlDbType InferType(object value)
        {
            switch (value)
            {
                case int _: return SqlDbType.Int;
                case long _: return SqlDbType.BigInt;
                case short _: return SqlDbType.SmallInt;
                case byte _: return SqlDbType.TinyInt;
                case bool _: return SqlDbType.Bit;
                case decimal _: return SqlDbType.Decimal;
                case double _: return SqlDbType.Float;
                case float _: return SqlDbType.Real;
                case DateTime _: return SqlDbType.DateTime;
                case Guid _: return SqlDbType.UniqueIdentifier;
                case byte[] _: return SqlDbType.VarBinary;
                case TimeSpan _: return SqlDbType.Time;
                case Enum item: return InferType(Convert.ChangeType(item, Enum.GetUnderlyingType(item.GetType()), CultureInfo.InvariantCulture));
                // A type with no case falls to NVarChar here, whereas SqlClient throws
                // ArgumentException for a type it cannot map.
                default: return SqlDbType.NVarChar;
            }
        }

        internal static DbType ToDbType(SqlDbType type)
        {
            switch (type)
            {
                case SqlDbType.BigInt: return DbType.Int64;
                case SqlDbType.Int: return DbType.Int32;
                case SqlDbType.SmallInt: return DbType.Int16;
                case SqlDbType.TinyInt: return DbType.Byte;
                case SqlDbType.Bit: return DbType.Boolean;
                case SqlDbType.Decimal:
                case SqlDbType.Money:
                // SqlClient reports Money and SmallMoney as DbType.Currency, but this stub gives
                // Decimal.
                case SqlDbType.SmallMoney: return DbType.Decimal;
                case SqlDbType.Float: return DbType.Double;
                case SqlDbType.Real: return DbType.Single;
                case SqlDbType.DateTime:
                case SqlDbType.SmallDateTime: return DbType.DateTime;
                case SqlDbType.DateTime2: return DbType.DateTime2;
                case SqlDbType.Date: return DbType.Date;
                case SqlDbType.Time: return DbType.Time;
                case SqlDbType.UniqueIdentifier: return DbType.Guid;
                case SqlDbType.VarBinary:
                case SqlDbType.Binary:
                case SqlDbType.Image: return DbType.Binary;
                case SqlDbType.VarChar:
                case SqlDbType.Char:
                case SqlDbType.Text: return DbType.AnsiString;
                // NChar lands here as String, and Char above lands as AnsiString, whereas
                // SqlClient gives StringFixedLength and AnsiStringFixedLength.
                default: return DbType.String;
            }
        }

        internal static SqlDbType FromDbType(DbType type)
        {
            switch (type)
            {
                case DbType.Int64: return SqlDbType.BigInt;
                case DbType.Int32: return SqlDbType.Int;
                case DbType.Int16: return SqlDbType.SmallInt;
                case DbType.Byte: return SqlDbType.TinyInt;
                case DbType.Boolean: return SqlDbType.Bit;
                case DbType.Decimal:
                // SqlClient maps Currency to Money, but here it becomes Decimal.
                case DbType.Currency: return SqlDbType.Decimal;
                case DbType.Double: return SqlDbType.Float;
                case DbType.Single: return SqlDbType.Real;
                case DbType.DateTime: return SqlDbType.DateTime;
                case DbType.DateTime2: return SqlDbType.DateTime2;
                case DbType.Date: return SqlDbType.Date;
                case DbType.Time: return SqlDbType.Time;
                case DbType.Guid: return SqlDbType.UniqueIdentifier;
                case DbType.Binary: return SqlDbType.VarBinary;
                case DbType.AnsiString:
                case DbType.AnsiStringFixedLength: return SqlDbType.VarChar;
                // SqlClient maps StringFixedLength to NChar, AnsiStringFixedLength to Char and
                // Object to Variant, and it refuses the unsigned integer types; here they become
                // NVarChar, or VarChar for the ANSI case.
                default: return SqlDbType.NVarChar;
            }
        }
    }
}
