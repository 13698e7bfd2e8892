/*
 * Manages a provider's sender numbers per channel in Com_CommunicationSender, using a fresh
 * connection per call. The three list reads add a filter to SelectColumns and pass the SQL to
 * ReadSenders, which binds the provider id and channel key and maps each row through ReadSender.
 * Insert and Update share AddSenderParameters and then add only their own audit values and key.
 * ClearDefaultSenders clears the flag across all of a provider's channels, while Insert and Update
 * write IsDefault as given, so a single default depends on the order of calls.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Peltavex.Utility.Helpers;
using Peltavex.ViewModels.Communication;

namespace Peltavex.DataLayer.Communication
{
    /// <summary>
    /// Sender numbers of a provider per channel, one of them the default.
    /// </summary>
    public class CommunicationSenderDAL
    {
        /// <summary>
        /// Shared column list; filters are appended after it, and ReadSender reads these names.
        /// </summary>
        private const string SelectColumns = @"
                SELECT
                    IdCommunicationSender,
                    IdCommunicationProvider,
                    ChannelKey,
                    SenderNumber,
                    SenderTitle,
                    UsageType,
                    IsDefault,
                    IsActive,
                    Description,
                    CreatedAt,
                    CreatedBy,
                    UpdatedAt,
                    UpdatedBy
                FROM
                    Com_CommunicationSender";

        /// <summary>
        /// Returns no id, unlike the endpoint insert, and CreatedAt is left out of the column list.
        /// Saving with IsDefault true does not clear the provider's other defaults.
        /// </summary>
        public void InsertCommunicationSender(
            CommunicationSenderInfo info,
            string connectionString)
        {
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            using (SqlCommand cmd =
                   new SqlCommand(@"
                INSERT INTO Com_CommunicationSender
                (
                    IdCommunicationProvider,
                    ChannelKey,
                    SenderNumber,
                    SenderTitle,
                    UsageType,
                    IsDefault,
                    IsActive,
                    Description,
                    CreatedBy
                )
                VALUES
                (
                    @IdCommunicationProvider,
                    @ChannelKey,
                    @SenderNumber,
                    @SenderTitle,
                    @UsageType,
                    @IsDefault,
                    @IsActive,
                    @Description,
                    @CreatedBy
                )", conn))
            {
                AddSenderParameters(cmd, info);

                cmd.Parameters.AddWithValue(
                    "@CreatedBy",
                    SqlParameterHelper.GetValue(info.CreatedBy));

                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Rewrites every editable column of the row found by id, including provider and channel,
        /// and leaves CreatedAt and CreatedBy alone. A missing id changes nothing and is not
        /// reported.
        /// </summary>
        public void UpdateCommunicationSender(
            CommunicationSenderInfo info,
            string connectionString)
        {
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            using (SqlCommand cmd =
                   new SqlCommand(@"
                UPDATE Com_CommunicationSender
                SET
                    IdCommunicationProvider = @IdCommunicationProvider,
                    ChannelKey = @ChannelKey,
                    SenderNumber = @SenderNumber,
                    SenderTitle = @SenderTitle,
                    UsageType = @UsageType,
                    IsDefault = @IsDefault,
                    IsActive = @IsActive,
                    Description = @Description,
                    UpdatedAt = GETDATE(),
                    UpdatedBy = @UpdatedBy
                WHERE
                    IdCommunicationSender = @IdCommunicationSender", conn))
            {
                AddSenderParameters(cmd, info);

                cmd.Parameters.AddWithValue(
                    "@UpdatedBy",
                    SqlParameterHelper.GetValue(info.UpdatedBy));

                // The key comes from info, so info must carry the id of an existing sender.
                cmd.Parameters.AddWithValue(
                    "@IdCommunicationSender",
                    info.IdCommunicationSender);

                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        public void DeleteCommunicationSender(
            int id,
            string connectionString)
        {
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            using (SqlCommand cmd =
                   new SqlCommand(@"
                DELETE FROM Com_CommunicationSender
                WHERE IdCommunicationSender = @IdCommunicationSender", conn))
            {
                cmd.Parameters.AddWithValue(
                    "@IdCommunicationSender",
                    id);

                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Clears the default flag on every sender of the provider.
        /// </summary>
        public void ClearDefaultSenders(
            int idCommunicationProvider,
            string connectionString)
        {
            // Sets IsDefault to 0 on every sender of the provider on all channels, so making a
            // default on one channel this way also drops the defaults on the others. UpdatedAt and
            // UpdatedBy are not touched. This runs on its own connection, so a sender must be
            // saved with IsDefault true after this call, not before, or the clear wipes it too.
            // Between the two calls the provider has no default.
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            using (SqlCommand cmd =
                   new SqlCommand(@"
                UPDATE Com_CommunicationSender
                SET IsDefault = 0
                WHERE IdCommunicationProvider = @IdCommunicationProvider", conn))
            {
                cmd.Parameters.AddWithValue(
                    "@IdCommunicationProvider",
                    idCommunicationProvider);

                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns null when the id is not found.
        /// </summary>
        public CommunicationSenderInfo GetCommunicationSender(
            int id,
            string connectionString)
        {
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            using (SqlCommand cmd =
                   new SqlCommand(SelectColumns + @"
                WHERE
                    IdCommunicationSender = @IdCommunicationSender", conn))
            {
                cmd.Parameters.AddWithValue(
                    "@IdCommunicationSender",
                    id);

                conn.Open();

                using (SqlDataReader dr =
                       cmd.ExecuteReader())
                {
                    // Only the first row is read; the reader and connection close on return.
                    return dr.Read() ? ReadSender(dr) : null;
                }
            }
        }

        /// <summary>
        /// All senders of the provider, active or not, the default first.
        /// </summary>
        public List<CommunicationSenderInfo> GetSendersByProvider(
            int idCommunicationProvider,
            string connectionString)
        {
            // No channel filter applies here; the null channel key is still bound by ReadSenders,
            // but the SQL does not use it. IsDefault DESC puts flagged rows first: ids 2, 4 and 9
            // with 4 as the default come back as 4, 2, 9, and with no default as 2, 4, 9.
            return ReadSenders(SelectColumns + @"
                WHERE
                    IdCommunicationProvider = @IdCommunicationProvider
                ORDER BY
                    IsDefault DESC,
                    IdCommunicationSender",
                idCommunicationProvider,
                null,
                connectionString);
        }

        /// <summary>
        /// The active senders of the provider on this channel, the default first.
        /// </summary>
        public List<CommunicationSenderInfo> GetActiveSendersByProvider(
            int idCommunicationProvider,
            string channelKey,
            string connectionString)
        {
            // Only active rows on the given channel are returned. If the default is inactive, it
            // drops out and the list is in id order.
            return ReadSenders(SelectColumns + @"
                WHERE
                    IdCommunicationProvider = @IdCommunicationProvider
                    AND ChannelKey = @ChannelKey
                    AND IsActive = 1
                ORDER BY
                    IsDefault DESC,
                    IdCommunicationSender",
                idCommunicationProvider,
                channelKey,
                connectionString);
        }

        /// <summary>
        /// The active default sender of the provider on this channel, or null when there is none.
        /// </summary>
        public CommunicationSenderInfo GetDefaultSender(
            int idCommunicationProvider,
            string channelKey,
            string connectionString)
        {
            // All matching rows are read into a list and the first is kept. With no ORDER BY, the
            // row returned when several defaults exist is not fixed. An inactive default counts as
            // none.
            List<CommunicationSenderInfo> senders = ReadSenders(SelectColumns + @"
                WHERE
                    IdCommunicationProvider = @IdCommunicationProvider
                    AND ChannelKey = @ChannelKey
                    AND IsDefault = 1
                    AND IsActive = 1",
                idCommunicationProvider,
                channelKey,
                connectionString);

            return senders.Count == 0 ? null : senders[0];
        }

        private static List<CommunicationSenderInfo> ReadSenders(
            string sql,
            int idCommunicationProvider,
            string channelKey,
            string connectionString)
        {
            List<CommunicationSenderInfo> list =
                new List<CommunicationSenderInfo>();

            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            using (SqlCommand cmd =
                   new SqlCommand(sql, conn))
            {
                cmd.Parameters.AddWithValue(
                    "@IdCommunicationProvider",
                    idCommunicationProvider);

                cmd.Parameters.AddWithValue(
                    "@ChannelKey",
                    SqlParameterHelper.GetValue(channelKey));

                conn.Open();

                using (SqlDataReader dr =
                       cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        list.Add(ReadSender(dr));
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Binds the eight values that Insert and Update both write. Callers then add CreatedBy, or
        /// UpdatedBy and the id.
        /// </summary>
        private static void AddSenderParameters(
            SqlCommand cmd,
            CommunicationSenderInfo info)
        {
            cmd.Parameters.AddWithValue(
                "@IdCommunicationProvider",
                info.IdCommunicationProvider);

            cmd.Parameters.AddWithValue(
                "@ChannelKey",
                SqlParameterHelper.GetValue(info.ChannelKey));

            cmd.Parameters.AddWithValue(
                "@SenderNumber",
                SqlParameterHelper.GetValue(info.SenderNumber));

            cmd.Parameters.AddWithValue(
                "@SenderTitle",
                SqlParameterHelper.GetValue(info.SenderTitle));

            cmd.Parameters.AddWithValue(
                "@UsageType",
                SqlParameterHelper.GetValue(info.UsageType));

            cmd.Parameters.AddWithValue(
                "@IsDefault",
                info.IsDefault);

            cmd.Parameters.AddWithValue(
                "@IsActive",
                info.IsActive);

            cmd.Parameters.AddWithValue(
                "@Description",
                SqlParameterHelper.GetValue(info.Description));
        }

        /// <summary>
        /// Maps one reader row. A null CreatedAt becomes DateTime.MinValue, while UpdatedAt stays
        /// null until the first Update.
        /// </summary>
        private static CommunicationSenderInfo ReadSender(SqlDataReader dr)
        {
            return new CommunicationSenderInfo
            {
                IdCommunicationSender =
                    SqlDataReaderHelper.GetInt(dr, "IdCommunicationSender"),

                IdCommunicationProvider =
                    SqlDataReaderHelper.GetInt(dr, "IdCommunicationProvider"),

                ChannelKey =
                    SqlDataReaderHelper.GetString(dr, "ChannelKey"),

                SenderNumber =
                    SqlDataReaderHelper.GetString(dr, "SenderNumber"),

                SenderTitle =
                    SqlDataReaderHelper.GetString(dr, "SenderTitle"),

                UsageType =
                    SqlDataReaderHelper.GetString(dr, "UsageType"),

                IsDefault =
                    SqlDataReaderHelper.GetBool(dr, "IsDefault"),

                IsActive =
                    SqlDataReaderHelper.GetBool(dr, "IsActive"),

                Description =
                    SqlDataReaderHelper.GetString(dr, "Description"),

                CreatedAt =
                    SqlDataReaderHelper.GetDate(dr, "CreatedAt") ?? DateTime.MinValue,

                CreatedBy =
                    SqlDataReaderHelper.GetString(dr, "CreatedBy"),

                UpdatedAt =
                    SqlDataReaderHelper.GetDate(dr, "UpdatedAt"),

                UpdatedBy =
                    SqlDataReaderHelper.GetString(dr, "UpdatedBy")
            };
        }
    }
}
