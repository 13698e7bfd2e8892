/*
 * Stores and looks up a provider's key/value settings in Com_CommunicationProviderSetting, using
 * one short-lived connection per call. Rows are addressed in two ways, by their long row id or by
 * provider plus SettingKey, and both the Get and Delete overloads follow that split. Single-row
 * and list reads map rows through ReadSetting, GetSettingValue reads just the value as a string,
 * and the two DataTable methods return the raw SelectColumns rows. Insert and Update share
 * AddSettingParameters, and nothing here checks that a key appears only once per provider.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Peltavex.Utility.Helpers;
using Peltavex.ViewModels.Communication;

namespace Peltavex.DataLayer.Communication
{
    /// <summary>
    /// Key/value settings of a provider (ApiKey, Token, SendType, TimeoutSeconds, ...), each found by
    /// its row id or by its provider and key.
    /// </summary>
    public class CommunicationProviderSettingDAL
    {
        /// <summary>
        /// Shared SELECT text with no WHERE; every read appends its own filter and order, and
        /// ReadSetting reads these columns by name. The column list has no CreatedBy or UpdatedBy.
        /// </summary>
        private const string SelectColumns = @"
                SELECT
                    IdCommunicationProviderSetting,
                    IdCommunicationProvider,
                    SettingKey,
                    SettingValue,
                    IsSecret,
                    Description,
                    CreatedAt,
                    UpdatedAt
                FROM
                    Com_CommunicationProviderSetting";

        /// <summary>
        /// Adds a row without returning its id. CreatedAt and UpdatedAt are not in the column list
        /// and take whatever the table gives an omitted column. Nothing here looks for an existing
        /// row with the same provider and key, so a repeated insert can leave two rows that the
        /// key-based reads must choose between.
        /// </summary>
        public void InsertCommunicationProviderSetting(
            CommunicationProviderSettingInfo info,
            string connectionString)
        {
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            {
                conn.Open();

                string strSql = @"
                INSERT INTO Com_CommunicationProviderSetting
                (
                    IdCommunicationProvider,
                    SettingKey,
                    SettingValue,
                    IsSecret,
                    Description
                )
                VALUES
                (
                    @IdCommunicationProvider,
                    @SettingKey,
                    @SettingValue,
                    @IsSecret,
                    @Description
                )";

                using (SqlCommand cmd =
                       new SqlCommand(strSql, conn))
                {
                    AddSettingParameters(cmd, info);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Rewrites the setting found by its row id; UpdatedAt uses the database clock.
        /// </summary>
        public void UpdateCommunicationProviderSetting(
            CommunicationProviderSettingInfo info,
            string connectionString)
        {
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            {
                conn.Open();

                // Every column, including SettingKey and IdCommunicationProvider, is rewritten, so
                // a row can change key or provider. No row count is returned, so a missing id goes
                // unnoticed by the caller.
                string strSql = @"
                UPDATE Com_CommunicationProviderSetting
                SET
                    IdCommunicationProvider = @IdCommunicationProvider,
                    SettingKey = @SettingKey,
                    SettingValue = @SettingValue,
                    IsSecret = @IsSecret,
                    Description = @Description,
                    UpdatedAt = GETDATE()
                WHERE
                    IdCommunicationProviderSetting = @IdCommunicationProviderSetting";

                using (SqlCommand cmd =
                       new SqlCommand(strSql, conn))
                {
                    AddSettingParameters(cmd, info);

                    // The row id is the one parameter that Insert does not share.
                    cmd.Parameters.AddWithValue(
                        "@IdCommunicationProviderSetting",
                        info.IdCommunicationProviderSetting);

                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Removes by row id. The id is a long, matching IdCommunicationProviderSetting as
        /// ReadSetting reads it with Convert.ToInt64.
        /// </summary>
        public void DeleteCommunicationProviderSetting(
            long id,
            string connectionString)
        {
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            using (SqlCommand cmd =
                   new SqlCommand(@"
                DELETE FROM Com_CommunicationProviderSetting
                WHERE IdCommunicationProviderSetting = @IdCommunicationProviderSetting", conn))
            {
                cmd.Parameters.AddWithValue(
                    "@IdCommunicationProviderSetting",
                    id);

                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Removes every row of the provider that has this key, so duplicate keys are all deleted
        /// together.
        /// </summary>
        public void DeleteCommunicationProviderSetting(
            int idCommunicationProvider,
            string settingKey,
            string connectionString)
        {
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            using (SqlCommand cmd =
                   new SqlCommand(@"
                DELETE FROM Com_CommunicationProviderSetting
                WHERE IdCommunicationProvider = @IdCommunicationProvider
                  AND SettingKey = @SettingKey", conn))
            {
                cmd.Parameters.AddWithValue(
                    "@IdCommunicationProvider",
                    idCommunicationProvider);

                cmd.Parameters.AddWithValue(
                    "@SettingKey",
                    SqlParameterHelper.GetValue(settingKey));

                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns null when the id is not found.
        /// </summary>
        public CommunicationProviderSettingInfo GetCommunicationProviderSetting(
            long id,
            string connectionString)
        {
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            using (SqlCommand cmd =
                   new SqlCommand(SelectColumns + @"
                WHERE
                    IdCommunicationProviderSetting = @IdCommunicationProviderSetting", conn))
            {
                cmd.Parameters.AddWithValue(
                    "@IdCommunicationProviderSetting",
                    id);

                conn.Open();

                using (SqlDataReader dr =
                       cmd.ExecuteReader())
                {
                    return dr.Read() ? ReadSetting(dr) : null;
                }
            }
        }

        /// <summary>
        /// Returns null when the provider has no setting with this key.
        /// </summary>
        public CommunicationProviderSettingInfo GetCommunicationProviderSetting(
            int idCommunicationProvider,
            string settingKey,
            string connectionString)
        {
            // There is no ORDER BY, so when several rows share the provider and key, the database
            // decides which comes first. The rest are dropped when the reader is disposed.
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            using (SqlCommand cmd =
                   new SqlCommand(SelectColumns + @"
                WHERE
                    IdCommunicationProvider = @IdCommunicationProvider
                    AND SettingKey = @SettingKey", conn))
            {
                cmd.Parameters.AddWithValue(
                    "@IdCommunicationProvider",
                    idCommunicationProvider);

                cmd.Parameters.AddWithValue(
                    "@SettingKey",
                    SqlParameterHelper.GetValue(settingKey));

                conn.Open();

                using (SqlDataReader dr =
                       cmd.ExecuteReader())
                {
                    return dr.Read() ? ReadSetting(dr) : null;
                }
            }
        }

        /// <summary>
        /// Same rows and order as GetCommunicationProviderSettings, but mapped to objects; an
        /// unknown provider gives an empty list.
        /// </summary>
        public List<CommunicationProviderSettingInfo> GetSettingsByProvider(
            int idCommunicationProvider,
            string connectionString)
        {
            List<CommunicationProviderSettingInfo> list =
                new List<CommunicationProviderSettingInfo>();

            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            using (SqlCommand cmd =
                   new SqlCommand(SelectColumns + @"
                WHERE
                    IdCommunicationProvider = @IdCommunicationProvider
                ORDER BY
                    SettingKey", conn))
            {
                cmd.Parameters.AddWithValue(
                    "@IdCommunicationProvider",
                    idCommunicationProvider);

                conn.Open();

                using (SqlDataReader dr =
                       cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        list.Add(ReadSetting(dr));
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Returns null when the provider has no setting with this key.
        /// </summary>
        public string GetSettingValue(
            int idCommunicationProvider,
            string settingKey,
            string connectionString)
        {
            // TOP 1 without ORDER BY takes whichever matching row the database returns first when
            // a key is duplicated.
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            using (SqlCommand cmd =
                   new SqlCommand(@"
                SELECT TOP 1
                    SettingValue
                FROM Com_CommunicationProviderSetting
                WHERE IdCommunicationProvider = @IdCommunicationProvider
                  AND SettingKey = @SettingKey", conn))
            {
                cmd.Parameters.AddWithValue(
                    "@IdCommunicationProvider",
                    idCommunicationProvider);

                cmd.Parameters.AddWithValue(
                    "@SettingKey",
                    SqlParameterHelper.GetValue(settingKey));

                conn.Open();

                // ExecuteScalar gives null when no row matches and DBNull.Value when the row
                // exists but SettingValue is NULL. Both become null below, so the caller cannot
                // tell a missing key from a NULL value. Any other value is turned into text with
                // ToString.
                object result = cmd.ExecuteScalar();

                return result == null || result == DBNull.Value
                    ? null
                    : result.ToString();
            }
        }

        /// <summary>
        /// Returns the SelectColumns rows for one provider as a DataTable sorted by SettingKey,
        /// with columns named as in the SELECT.
        /// </summary>
        public DataTable GetCommunicationProviderSettings(
            int idCommunicationProvider,
            string connectionString)
        {
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            using (SqlCommand cmd =
                   new SqlCommand(SelectColumns + @"
                WHERE
                    IdCommunicationProvider = @IdCommunicationProvider
                ORDER BY
                    SettingKey", conn))
            using (SqlDataAdapter adapter =
                   new SqlDataAdapter(cmd))
            {
                // The adapter holds this same command object, so a parameter added after the
                // adapter is built is still used by Fill.
                cmd.Parameters.AddWithValue(
                    "@IdCommunicationProvider",
                    idCommunicationProvider);

                DataTable dt = new DataTable();
                // Fill opens the closed connection and closes it again itself, which is why
                // conn.Open is never called in either DataTable method.
                adapter.Fill(dt);
                return dt;
            }
        }

        /// <summary>
        /// Returns every setting of every provider, grouped by provider and sorted by key within
        /// each, with values included as stored.
        /// </summary>
        public DataTable GetAllCommunicationProviderSettings(
            string connectionString)
        {
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            using (SqlDataAdapter adapter =
                   new SqlDataAdapter(SelectColumns + @"
                ORDER BY
                    IdCommunicationProvider,
                    SettingKey", conn))
            {
                DataTable dt = new DataTable();
                adapter.Fill(dt);
                return dt;
            }
        }

        /// <summary>
        /// Binds the five values that Insert and Update both write; Update adds the row id after
        /// this.
        /// </summary>
        private static void AddSettingParameters(
            SqlCommand cmd,
            CommunicationProviderSettingInfo info)
        {
            cmd.Parameters.AddWithValue(
                "@IdCommunicationProvider",
                info.IdCommunicationProvider);

            cmd.Parameters.AddWithValue(
                "@SettingKey",
                SqlParameterHelper.GetValue(info.SettingKey));

            cmd.Parameters.AddWithValue(
                "@SettingValue",
                SqlParameterHelper.GetValue(info.SettingValue));

            cmd.Parameters.AddWithValue(
                "@IsSecret",
                info.IsSecret);

            cmd.Parameters.AddWithValue(
                "@Description",
                SqlParameterHelper.GetValue(info.Description));
        }

        /// <summary>
        /// Reads the row id with Convert.ToInt64 directly, matching the long ids used by the Get
        /// and Delete overloads. SettingValue is copied as stored whatever IsSecret holds. A null
        /// CreatedAt becomes DateTime.MinValue, while UpdatedAt stays null until the first Update.
        /// </summary>
        private static CommunicationProviderSettingInfo ReadSetting(SqlDataReader dr)
        {
            return new CommunicationProviderSettingInfo
            {
                IdCommunicationProviderSetting =
                    Convert.ToInt64(dr["IdCommunicationProviderSetting"]),

                IdCommunicationProvider =
                    SqlDataReaderHelper.GetInt(dr, "IdCommunicationProvider"),

                SettingKey =
                    SqlDataReaderHelper.GetString(dr, "SettingKey"),

                SettingValue =
                    SqlDataReaderHelper.GetString(dr, "SettingValue"),

                IsSecret =
                    SqlDataReaderHelper.GetBool(dr, "IsSecret"),

                Description =
                    SqlDataReaderHelper.GetString(dr, "Description"),

                CreatedAt =
                    SqlDataReaderHelper.GetDate(dr, "CreatedAt") ?? DateTime.MinValue,

                UpdatedAt =
                    SqlDataReaderHelper.GetDate(dr, "UpdatedAt")
            };
        }
    }
}
