/*
 * Reads and writes rows of Com_CommunicationProviderEndpoint with one plain ADO.NET command per
 * call. Each public method opens its own SqlConnection from the given connection string and
 * disposes it on return, so no state is kept between calls and no two calls share a transaction.
 * Every read builds its SQL from SelectColumns and maps each row through ReadEndpoint. Insert and
 * Update share AddEndpointParameters and then add only their own audit value and key. SetDefault
 * is the only method that clears the flag on a provider's other endpoints; Insert and Update write
 * IsDefault as given.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Peltavex.Utility.Helpers;
using Peltavex.ViewModels.Communication;

namespace Peltavex.DataLayer.Communication
{
    /// <summary>
    /// Base URLs through which a provider is reached, in priority order, one of them the default.
    /// </summary>
    public class CommunicationProviderEndpointDAL
    {
        /// <summary>
        /// Column list and FROM clause shared by every read. Callers append WHERE and ORDER BY, so
        /// the text must end at the table name. The names must stay in step with ReadEndpoint,
        /// which reads the columns by name.
        /// </summary>
        private const string SelectColumns = @"
                SELECT
                    IdCommunicationProviderEndpoint,
                    IdCommunicationProvider,
                    EndpointTitle,
                    BaseUrl,
                    Priority,
                    IsDefault,
                    IsActive,
                    Description,
                    CreatedAt,
                    CreatedBy,
                    UpdatedAt,
                    UpdatedBy
                FROM
                    Com_CommunicationProviderEndpoint";

        /// <summary>
        /// All endpoints of the provider, active or not, by priority.
        /// </summary>
        public List<CommunicationProviderEndpointInfo> GetByProvider(
            int idCommunicationProvider,
            string connectionString)
        {
            // Stays empty, not null, when the provider has no endpoints.
            List<CommunicationProviderEndpointInfo> list =
                new List<CommunicationProviderEndpointInfo>();

            // Ties in Priority fall back to the id, so the order is stable: priorities 1, 1, 2 on
            // ids 7, 3, 5 come back as 3, 7, 5.
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            using (SqlCommand cmd =
                   new SqlCommand(SelectColumns + @"
                WHERE
                    IdCommunicationProvider = @IdCommunicationProvider
                ORDER BY
                    Priority,
                    IdCommunicationProviderEndpoint", conn))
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
                        list.Add(ReadEndpoint(dr));
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// The active endpoint marked as default, or null when the provider has none.
        /// </summary>
        public CommunicationProviderEndpointInfo GetDefault(
            int idCommunicationProvider,
            string connectionString)
        {
            // Several rows can carry IsDefault = 1 when written through Insert or Update. Ordering
            // by Priority makes the row with the smallest Priority win, but among equal priorities
            // the row picked is not fixed. An inactive default is filtered out, so a provider
            // whose only default is inactive yields null.
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            using (SqlCommand cmd =
                   new SqlCommand(SelectColumns + @"
                WHERE
                    IdCommunicationProvider = @IdCommunicationProvider
                    AND IsDefault = 1
                    AND IsActive = 1
                ORDER BY
                    Priority", conn))
            {
                cmd.Parameters.AddWithValue(
                    "@IdCommunicationProvider",
                    idCommunicationProvider);

                conn.Open();

                using (SqlDataReader dr =
                       cmd.ExecuteReader())
                {
                    // Only the first row is read; disposing the reader and connection on return
                    // discards any others.
                    return dr.Read() ? ReadEndpoint(dr) : null;
                }
            }
        }

        /// <summary>
        /// Returns the new endpoint's id.
        /// </summary>
        public int Insert(
            CommunicationProviderEndpointInfo info,
            string connectionString)
        {
            // The INSERT and the SCOPE_IDENTITY query run as one batch on one connection, so the
            // id read back is the one this insert generated in this scope. CreatedAt is not in the
            // column list and takes whatever the table gives an omitted column.
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            using (SqlCommand cmd =
                   new SqlCommand(@"
                INSERT INTO Com_CommunicationProviderEndpoint
                (
                    IdCommunicationProvider,
                    EndpointTitle,
                    BaseUrl,
                    Priority,
                    IsDefault,
                    IsActive,
                    Description,
                    CreatedBy
                )
                VALUES
                (
                    @IdCommunicationProvider,
                    @EndpointTitle,
                    @BaseUrl,
                    @Priority,
                    @IsDefault,
                    @IsActive,
                    @Description,
                    @CreatedBy
                );
                SELECT CAST(SCOPE_IDENTITY() AS INT);", conn))
            {
                // Adds the seven shared values; only CreatedBy is specific to inserting.
                AddEndpointParameters(cmd, info);

                cmd.Parameters.AddWithValue(
                    "@CreatedBy",
                    SqlParameterHelper.GetValue(info.CreatedBy));

                conn.Open();
                // ExecuteScalar yields the single value of the trailing SELECT, converted to int
                // for the caller.
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        /// <summary>
        /// Overwrites every editable column of the row found by id, including
        /// IdCommunicationProvider, so an endpoint can be moved to another provider. CreatedAt and
        /// CreatedBy are left unchanged, and UpdatedAt comes from the database clock. The row count
        /// is discarded, so an id that matches nothing changes nothing and raises no error.
        /// </summary>
        public void Update(
            CommunicationProviderEndpointInfo info,
            string connectionString)
        {
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            using (SqlCommand cmd =
                   new SqlCommand(@"
                UPDATE Com_CommunicationProviderEndpoint
                SET
                    IdCommunicationProvider = @IdCommunicationProvider,
                    EndpointTitle = @EndpointTitle,
                    BaseUrl = @BaseUrl,
                    Priority = @Priority,
                    IsDefault = @IsDefault,
                    IsActive = @IsActive,
                    Description = @Description,
                    UpdatedAt = GETDATE(),
                    UpdatedBy = @UpdatedBy
                WHERE
                    IdCommunicationProviderEndpoint = @IdCommunicationProviderEndpoint", conn))
            {
                AddEndpointParameters(cmd, info);

                cmd.Parameters.AddWithValue(
                    "@UpdatedBy",
                    SqlParameterHelper.GetValue(info.UpdatedBy));

                // This key decides which row is written; it is taken from info, not from a
                // separate argument.
                cmd.Parameters.AddWithValue(
                    "@IdCommunicationProviderEndpoint",
                    info.IdCommunicationProviderEndpoint);

                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns false when no row had this id.
        /// </summary>
        public bool Delete(
            int idCommunicationProviderEndpoint,
            string connectionString)
        {
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            using (SqlCommand cmd =
                   new SqlCommand(@"
                DELETE FROM Com_CommunicationProviderEndpoint
                WHERE IdCommunicationProviderEndpoint = @IdCommunicationProviderEndpoint", conn))
            {
                cmd.Parameters.AddWithValue(
                    "@IdCommunicationProviderEndpoint",
                    idCommunicationProviderEndpoint);

                conn.Open();
                // ExecuteNonQuery returns the number of rows removed, so any count above zero
                // means a row matched.
                return cmd.ExecuteNonQuery() > 0;
            }
        }

        /// <summary>
        /// Marks this endpoint as the provider's default and clears the flag on its others, in one
        /// statement.
        /// </summary>
        public void SetDefault(
            int idCommunicationProvider,
            int idCommunicationProviderEndpoint,
            string userName,
            string connectionString)
        {
            // The CASE sets 1 on the chosen row and 0 on every other row of the provider in one
            // UPDATE, so the flag moves in a single statement rather than in two steps. Every
            // endpoint of the provider gets UpdatedAt and UpdatedBy stamped, even rows whose flag
            // did not change. If the endpoint id is not one of this provider's, each of its rows
            // ends with IsDefault = 0. IsActive is not checked, so an inactive endpoint can become
            // the default, and GetDefault then returns null.
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            using (SqlCommand cmd =
                   new SqlCommand(@"
                UPDATE Com_CommunicationProviderEndpoint
                SET
                    IsDefault = CASE
                        WHEN IdCommunicationProviderEndpoint = @IdCommunicationProviderEndpoint THEN 1
                        ELSE 0
                    END,
                    UpdatedAt = GETDATE(),
                    UpdatedBy = @UpdatedBy
                WHERE
                    IdCommunicationProvider = @IdCommunicationProvider", conn))
            {
                cmd.Parameters.AddWithValue(
                    "@IdCommunicationProvider",
                    idCommunicationProvider);

                cmd.Parameters.AddWithValue(
                    "@IdCommunicationProviderEndpoint",
                    idCommunicationProviderEndpoint);

                cmd.Parameters.AddWithValue(
                    "@UpdatedBy",
                    SqlParameterHelper.GetValue(userName));

                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Binds the seven values that Insert and Update both write. Both SQL texts rely on these
        /// parameter names, and callers add their own audit and key parameters afterward.
        /// </summary>
        private static void AddEndpointParameters(
            SqlCommand cmd,
            CommunicationProviderEndpointInfo info)
        {
            cmd.Parameters.AddWithValue(
                "@IdCommunicationProvider",
                info.IdCommunicationProvider);

            cmd.Parameters.AddWithValue(
                "@EndpointTitle",
                SqlParameterHelper.GetValue(info.EndpointTitle));

            cmd.Parameters.AddWithValue(
                "@BaseUrl",
                SqlParameterHelper.GetValue(info.BaseUrl));

            cmd.Parameters.AddWithValue(
                "@Priority",
                info.Priority);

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
        /// Maps the reader's current row; the column names must match SelectColumns.
        /// </summary>
        private static CommunicationProviderEndpointInfo ReadEndpoint(SqlDataReader dr)
        {
            // Priority is read raw and narrowed with Convert.ToInt16 rather than through the
            // helper, so a stored value outside the short range throws OverflowException. When
            // GetDate gives null, CreatedAt falls back to DateTime.MinValue, while UpdatedAt stays
            // nullable, so a row that was never updated keeps a null UpdatedAt.
            return new CommunicationProviderEndpointInfo
            {
                IdCommunicationProviderEndpoint =
                    SqlDataReaderHelper.GetInt(dr, "IdCommunicationProviderEndpoint"),

                IdCommunicationProvider =
                    SqlDataReaderHelper.GetInt(dr, "IdCommunicationProvider"),

                EndpointTitle =
                    SqlDataReaderHelper.GetString(dr, "EndpointTitle"),

                BaseUrl =
                    SqlDataReaderHelper.GetString(dr, "BaseUrl"),

                Priority =
                    Convert.ToInt16(dr["Priority"]),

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
