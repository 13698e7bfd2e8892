/*
 * Reads one named column of the reader's current row and turns a database NULL into a neutral
 * value: an empty string, 0, false or a null date. Non-null values go through Convert, which
 * throws when the stored type cannot be converted.
 */
using System;
using System.Data.SqlClient;

namespace Peltavex.Utility.Helpers
{
    public static class SqlDataReaderHelper
    {
        public static string GetString(SqlDataReader rdr, string fieldName)
        {
            return rdr[fieldName] == DBNull.Value
                ? string.Empty
                : rdr[fieldName].ToString();
        }

        public static int GetInt(SqlDataReader rdr, string fieldName)
        {
            return rdr[fieldName] == DBNull.Value
                ? 0
                : Convert.ToInt32(rdr[fieldName]);
        }

        public static double GetDouble(SqlDataReader rdr, string fieldName)
        {
            return rdr[fieldName] == DBNull.Value
                ? 0
                : Convert.ToDouble(rdr[fieldName]);
        }

        public static bool GetBool(SqlDataReader rdr, string fieldName)
        {
            // The && short-circuits, so Convert.ToBoolean never receives DBNull.
            return rdr[fieldName] != DBNull.Value &&
                   Convert.ToBoolean(rdr[fieldName]);
        }

        /// <summary>
        /// Returns a nullable value so that a NULL date stays distinct from a real date; the
        /// (DateTime?) cast lets both branches of the conditional share one type.
        /// </summary>
        public static DateTime? GetDate(SqlDataReader rdr, string fieldName)
        {
            return rdr[fieldName] == DBNull.Value
                ? (DateTime?)null
                : Convert.ToDateTime(rdr[fieldName]);
        }
    }
}
