/*
 * Stores key/value settings in App_Setting, scoped by the pair SaleMali and ValCodeSoft. Load
 * returns every setting for one pair. Save writes one key, updating it if it exists under that
 * pair and inserting it otherwise. Each call opens its own connection, and no transaction spans
 * several Save calls.
 */
using Peltavex.ViewModels.Common.Settings;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Peltavex.DataLayer.Common.Settings
{
    public class SettingDAL
    {
        /// <summary>
        /// Returns an empty list when the pair has no settings. Rows come back in no set order, and
        /// a NULL SettingValue becomes an empty string through Convert.ToString.
        /// </summary>
        public List<SettingEntity> Load(
            int saleMali,
            int valCodeSoft,
            string connectionString)
        {
            List<SettingEntity> list =
                new();

            using SqlConnection con =
                new(connectionString);

            con.Open();

            string sql = @"
                    SELECT
                        SettingKey,
                        SettingValue
                    FROM App_Setting
                    WHERE SaleMali = @SaleMali
                      AND ValCodeSoft = @ValCodeSoft";

            using SqlCommand cmd =
                new(sql, con);

            cmd.Parameters.Add("@SaleMali", SqlDbType.Int).Value = saleMali;
            cmd.Parameters.Add("@ValCodeSoft", SqlDbType.Int).Value = valCodeSoft;

            using SqlDataReader dr =
                cmd.ExecuteReader();

            while (dr.Read())
            {
                SettingEntity item =
                    new()
                    {
                        SettingKey =
                            Convert.ToString(
                                dr["SettingKey"]),

                        SettingValue =
                            Convert.ToString(
                                dr["SettingValue"])
                    };

                list.Add(item);
            }

            return list;
        }

        public void Save(
            SettingEntity entity,
            int saleMali,
            int valCodeSoft,
            string userName,
            string connectionString)
        {
            using SqlConnection con =
                new(connectionString);

            con.Open();

            // The existence check and the write run in one batch. They match the same three
            // columns, so an existing key is updated in place and its UserNew and DateNew are left
            // as stored. A new key gets UserNew and DateNew, with no edit fields set.
            string sql = @"
                IF EXISTS
                (
                    SELECT 1
                    FROM App_Setting
                    WHERE SaleMali = @SaleMali
                      AND ValCodeSoft = @ValCodeSoft
                      AND SettingKey = @SettingKey
                )
                BEGIN

                    UPDATE App_Setting
                       SET SettingValue = @SettingValue,
                           UserEdit = @UserEdit,
                           DateEdit = GETDATE()
                     WHERE SaleMali = @SaleMali
                       AND ValCodeSoft = @ValCodeSoft
                       AND SettingKey = @SettingKey

                END
                ELSE
                BEGIN

                    INSERT INTO App_Setting
                    (
                        ValCodeSoft,
                        SaleMali,
                        SettingKey,
                        SettingValue,
                        UserNew,
                        DateNew
                    )
                    VALUES
                    (
                        @ValCodeSoft,
                        @SaleMali,
                        @SettingKey,
                        @SettingValue,
                        @UserNew,
                        GETDATE()
                    )

                END";

            using SqlCommand cmd =
                new(sql, con);

            cmd.Parameters.AddWithValue(
                "@SaleMali",
                saleMali);

            cmd.Parameters.AddWithValue(
                "@ValCodeSoft",
                valCodeSoft);

            cmd.Parameters.AddWithValue(
                "@SettingKey",
                entity.SettingKey);

            // A null value is stored as NULL, which Load then returns as an empty string.
            cmd.Parameters.AddWithValue(
                "@SettingValue",
                (object)entity.SettingValue ?? DBNull.Value);

            // The same user name is bound to both @UserNew and @UserEdit. Only the branch that
            // runs uses one of them.
            cmd.Parameters.AddWithValue(
                "@UserNew",
                userName);

            cmd.Parameters.AddWithValue(
                "@UserEdit",
                userName);

            cmd.ExecuteNonQuery();
        }
    }
}
