/*
 * Reads and writes the panel settings kept in dbo.Sms_Base, treated as a single-row table.
 * GetSmsBase returns the first row or null when the table is empty; SaveSmsBase opens one
 * connection, asks SmsBaseExists whether any row is present and then runs UpdateSmsBase or
 * InsertSmsBase on that same open connection. Both directions map between C# null and database
 * NULL, through GetNullableString on read and AddNullableParameter on write.
 */
using Peltavex.ViewModels.Communication;
using System;
using System.Data;
using System.Data.SqlClient;

namespace Peltavex.DataLayer.Communication
{
    /// <summary>
    /// مشخصات پایه اصلی پنل پیام کوتاه
    /// 
    /// - SqlParameter صریح
    /// - بدون AddWithValue
    /// - استفاده صحیح از DBNull.Value
    /// </summary>
    public class SmsBaseDAL
    {
        /// <summary>
        /// TOP 1 has no ORDER BY, so with more than one row the row returned is not fixed; the
        /// txtApiKey column fills ApiKey.
        /// </summary>
        public SmsBaseInfo GetSmsBase(string connectionString)
        {
            using (SqlConnection connection =
                new SqlConnection(connectionString))
            using (SqlCommand command = new SqlCommand(@"
SELECT TOP 1
       UserName,
       Password,
       NumberPanel,
       AddressPanel,
       NumberKhadamati,
       txtApiKey
FROM dbo.Sms_Base;", connection))
            {
                connection.Open();

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    if (!reader.Read())
                        return null;

                    return new SmsBaseInfo
                    {
                        UserName = GetNullableString(reader, "UserName"),
                        Password = GetNullableString(reader, "Password"),
                        NumberPanel = GetNullableString(reader, "NumberPanel"),
                        AddressPanel = GetNullableString(reader, "AddressPanel"),
                        NumberKhadamati = GetNullableString(reader, "NumberKhadamati"),
                        ApiKey = GetNullableString(reader, "txtApiKey")
                    };
                }
            }
        }

        /// <summary>
        /// A null info throws before any connection is opened; otherwise info replaces the stored
        /// values if any row exists or becomes the first row if none does.
        /// </summary>
        public void SaveSmsBase(SmsBaseInfo info, string connectionString)
        {
            if (info == null)
                throw new ArgumentNullException(nameof(info));

            using (SqlConnection connection =
                new SqlConnection(connectionString))
            {
                connection.Open();

                bool exists = SmsBaseExists(connection);

                if (exists)
                    UpdateSmsBase(info, connection);
                else
                    InsertSmsBase(info, connection);
            }
        }

        /// <summary>
        /// Needs a connection the caller has already opened; it counts all rows, so one row or
        /// several both give true.
        /// </summary>
        private bool SmsBaseExists(SqlConnection connection)
        {
            using (SqlCommand command = new SqlCommand(@"
SELECT COUNT(1)
FROM dbo.Sms_Base;", connection))
            {
                int count =
                    Convert.ToInt32(command.ExecuteScalar());

                return count > 0;
            }
        }

        private void InsertSmsBase(
            SmsBaseInfo info,
            SqlConnection connection)
        {
            using (SqlCommand command = new SqlCommand(@"
INSERT INTO dbo.Sms_Base
(
    UserName,
    Password,
    NumberPanel,
    AddressPanel,
    NumberKhadamati,
    txtApiKey
)
VALUES
(
    @UserName,
    @Password,
    @NumberPanel,
    @AddressPanel,
    @NumberKhadamati,
    @txtApiKey
);", connection))
            {
                AddParameters(command, info);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The UPDATE has no WHERE clause, so it writes the same values into every row of
        /// dbo.Sms_Base; with a single row, that row is simply replaced.
        /// </summary>
        private void UpdateSmsBase(
            SmsBaseInfo info,
            SqlConnection connection)
        {
            using (SqlCommand command = new SqlCommand(@"
UPDATE dbo.Sms_Base
SET
    UserName = @UserName,
    Password = @Password,
    NumberPanel = @NumberPanel,
    AddressPanel = @AddressPanel,
    NumberKhadamati = @NumberKhadamati,
    txtApiKey = @txtApiKey;", connection))
            {
                AddParameters(command, info);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Both statements use the same six parameter names, so one routine serves insert and
        /// update; every value goes as NVarChar, with null becoming NULL.
        /// </summary>
        private void AddParameters(
            SqlCommand command,
            SmsBaseInfo info)
        {
            AddNullableParameter(
                command,
                "@UserName",
                SqlDbType.NVarChar,
                info.UserName);

            AddNullableParameter(
                command,
                "@Password",
                SqlDbType.NVarChar,
                info.Password);

            AddNullableParameter(
                command,
                "@NumberPanel",
                SqlDbType.NVarChar,
                info.NumberPanel);

            AddNullableParameter(
                command,
                "@AddressPanel",
                SqlDbType.NVarChar,
                info.AddressPanel);

            AddNullableParameter(
                command,
                "@NumberKhadamati",
                SqlDbType.NVarChar,
                info.NumberKhadamati);

            AddNullableParameter(
                command,
                "@txtApiKey",
                SqlDbType.NVarChar,
                info.ApiKey);
        }

        /// <summary>
        /// Looks up the ordinal by name, which throws IndexOutOfRangeException if the column is
        /// absent, then returns null for NULL and the value as a string otherwise.
        /// </summary>
        private static string GetNullableString(
            SqlDataReader reader,
            string columnName)
        {
            int ordinal = reader.GetOrdinal(columnName);

            if (reader.IsDBNull(ordinal))
                return null;

            return Convert.ToString(
                reader.GetValue(ordinal));
        }

        /// <summary>
        /// Adds a parameter with the given type and no size, using DBNull.Value in place of null so
        /// the column is written as NULL instead of the command failing for a missing value.
        /// </summary>
        private static void AddNullableParameter(
            SqlCommand command,
            string parameterName,
            SqlDbType dbType,
            object value)
        {
            SqlParameter parameter =
                command.Parameters.Add(
                    parameterName,
                    dbType);

            parameter.Value =
                value ?? DBNull.Value;
        }
    }
}
