/*
 * Stores and reads rows of Com_CommunicationProvider, each describing a sending provider for a
 * channel with a per-minute message limit and an active flag. Each public method opens its own
 * SqlConnection from the passed connection string, runs one parameterized command and disposes
 * everything before returning, so no state is shared between calls. InsertCommunicationProvider
 * returns the identity that UpdateCommunicationProvider, GetCommunicationProvider and
 * DeleteCommunicationProvider take as their key. Single-row reads map a row into a
 * CommunicationProviderInfo, while list reads fill a DataTable. GetActiveCommunicationProvider is
 * the only read that filters on IsActive; the others return active and inactive rows alike.
 */
using Peltavex.ViewModels.Communication;
using System;
using System.Data;
using System.Data.SqlClient;
using Peltavex.Utility.Helpers;

namespace Peltavex.DataLayer.Communication
{
    /// <summary>
    /// Manages sending providers per channel. MessagesPerMinute holds each provider's rate limit
    /// and IsActive controls whether lookups return it.
    /// </summary>
    public class CommunicationProviderDAL
    {
        /// <summary>
        /// Inserts a provider and returns its new IdCommunicationProvider. CreatedAt is not
        /// supplied, so it is left to the table.
        /// </summary>
        public int InsertCommunicationProvider(
        CommunicationProviderInfo info,
        string connectionString)
        {
            // The connection lives only for this call, and disposing it at the end of the using
            // block closes it even when the insert or the id read throws.
            using (SqlConnection con =
                new SqlConnection(connectionString))
            {
                con.Open();

                // The insert and the SELECT run as one batch in the same scope, so SCOPE_IDENTITY
                // returns the identity made by this insert and not one made by a trigger or
                // another session. SCOPE_IDENTITY yields a numeric value, and the CAST turns it
                // into an int; for example, a new row with id 12 comes back from ExecuteScalar as
                // 12.
                string query = @"
            INSERT INTO Com_CommunicationProvider
            (
                ProviderKey,
                ProviderTitle,
                ChannelKey,
                MessagesPerMinute,
                Description,
                IsActive,
                CreatedBy
            )
            VALUES
            (
                @ProviderKey,
                @ProviderTitle,
                @ChannelKey,
                @MessagesPerMinute,
                @Description,
                @IsActive,
                @CreatedBy
            );

            SELECT CAST(SCOPE_IDENTITY() AS INT);";

                // Each parameter name added below must match an @ name in the batch text exactly,
                // or the statement fails when it runs.
                using (SqlCommand cmd =
                    new SqlCommand(query, con))
                {
                    // ProviderKey and ChannelKey together are the pair that
                    // GetActiveCommunicationProvider matches on, so the values stored here must
                    // equal the keys later callers pass.
                    cmd.Parameters.AddWithValue(
                        "@ProviderKey",
                        SqlParameterHelper.GetValue(info.ProviderKey));

                    cmd.Parameters.AddWithValue(
                        "@ProviderTitle",
                        SqlParameterHelper.GetValue(info.ProviderTitle));

                    // ChannelKey decides which table GetProvidersByChannelKey returns this
                    // provider in and where it falls in the channel-grouped order of
                    // GetCommunicationProviders.
                    cmd.Parameters.AddWithValue(
                        "@ChannelKey",
                        SqlParameterHelper.GetValue(info.ChannelKey));

                    // MessagesPerMinute and IsActive are value types and are passed directly; zero
                    // or negative limits are not rejected here.
                    cmd.Parameters.AddWithValue(
                        "@MessagesPerMinute",
                        info.MessagesPerMinute);

                    // Description is read back only by the single-row methods; both list methods
                    // leave it out.
                    cmd.Parameters.AddWithValue(
                        "@Description",
                        SqlParameterHelper.GetValue(info.Description));

                    // Inserting with IsActive false stores a provider that the id lookup and the
                    // lists return but GetActiveCommunicationProvider never does.
                    cmd.Parameters.AddWithValue(
                        "@IsActive",
                        info.IsActive);

                    // The CreatedBy column is filled from CreateUser, so the property and column
                    // names differ.
                    cmd.Parameters.AddWithValue(
                        "@CreatedBy",
                        SqlParameterHelper.GetValue(info.CreateUser));

                    // ExecuteScalar reads the first column of the first result set, which is the
                    // SELECT after the insert. If that SELECT is moved or removed, the id can no
                    // longer be read this way.
                    return Convert.ToInt32(
                        cmd.ExecuteScalar());
                }
            }
        }

        /// <summary>
        /// Rewrites one provider's settings, keyed by IdCommunicationProvider. CreatedAt and
        /// CreatedBy are not in the SET list, so they survive every update.
        /// </summary>
        public void UpdateCommunicationProvider(
        CommunicationProviderInfo info,
        string connectionString)
        {
            using (SqlConnection con =
                new SqlConnection(connectionString))
            {
                con.Open();

                // UpdatedAt takes the database server's GETDATE(), so the EditDate on info is not
                // written and the time comes from the server clock. Every other listed column is
                // overwritten from info, so a property left at its default, for example a
                // MessagesPerMinute of 0, is stored as that default.
                string query = @"
                UPDATE Com_CommunicationProvider
                SET
                    ProviderKey = @ProviderKey,
                    ProviderTitle = @ProviderTitle,
                    ChannelKey = @ChannelKey,
                    MessagesPerMinute=@MessagesPerMinute,
                    Description = @Description,
                    IsActive = @IsActive,
                    UpdatedAt=GETDATE(),
                    UpdatedBy=@UpdatedBy
                    WHERE
                    IdCommunicationProvider = @IdCommunicationProvider";

                using (SqlCommand cmd =
                    new SqlCommand(query, con))
                {
                    // If the id matches no row, nothing changes and no error is raised.
                    cmd.Parameters.AddWithValue(
                        "@IdCommunicationProvider",
                        info.IdCommunicationProvider);

                    // Changing ProviderKey or ChannelKey here changes the pair under which
                    // GetActiveCommunicationProvider finds this row, so callers looking up the old
                    // pair get null afterwards.
                    cmd.Parameters.AddWithValue(
                        "@ProviderKey",
                        SqlParameterHelper.GetValue(info.ProviderKey));

                    cmd.Parameters.AddWithValue(
                        "@ProviderTitle",
                        SqlParameterHelper.GetValue(info.ProviderTitle));

                    cmd.Parameters.AddWithValue(
                        "@ChannelKey",
                        SqlParameterHelper.GetValue(info.ChannelKey));

                    cmd.Parameters.AddWithValue(
                        "@MessagesPerMinute",
                        info.MessagesPerMinute);

                    cmd.Parameters.AddWithValue(
                        "@Description",
                        SqlParameterHelper.GetValue(info.Description));

                    // Writing false here hides the provider from GetActiveCommunicationProvider
                    // while keeping it in every other read.
                    cmd.Parameters.AddWithValue(
                        "@IsActive",
                        info.IsActive);

                    // UpdatedBy is filled from EditUser, so the property and column names differ.
                    cmd.Parameters.AddWithValue(
                        "@UpdatedBy",
                        SqlParameterHelper.GetValue(info.EditUser));

                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns one provider by id, or null when no row matches, whether or not it is active.
        /// </summary>
        public CommunicationProviderInfo GetCommunicationProvider(
        int id,
        string connectionString)
        {
            using (SqlConnection con =
                new SqlConnection(connectionString))
            {
                con.Open();

                // Every column is selected, including the audit ones, and the mapping below looks
                // columns up by name, so a renamed column must be changed both here and in the
                // mapping.
                string query = @"
        SELECT
            IdCommunicationProvider,
            ProviderKey,
            ProviderTitle,
            ChannelKey,
            MessagesPerMinute,
            Description,
            IsActive,
            CreatedAt,
            CreatedBy,
            UpdatedAt,
            UpdatedBy
        FROM
            Com_CommunicationProvider
        WHERE
            IdCommunicationProvider = @IdCommunicationProvider";

                using (SqlCommand cmd =
                    new SqlCommand(query, con))
                {
                    cmd.Parameters.AddWithValue(
                        "@IdCommunicationProvider",
                        id);

                    // Only the first row is read; any further rows with the same id would be
                    // ignored.
                    using (SqlDataReader rd =
                        cmd.ExecuteReader())
                    {
                        if (!rd.Read())
                            return null;

                        // The audit columns map to differently named properties: CreatedAt to
                        // CreateDate, CreatedBy to CreateUser, UpdatedAt to EditDate and UpdatedBy
                        // to EditUser. CreateDate falls back to DateTime.MinValue when the helper
                        // yields null, while EditDate takes the helper's value as it is.
                        return new CommunicationProviderInfo
                        {
                            IdCommunicationProvider =
                                SqlDataReaderHelper.GetInt(
                                    rd,
                                    "IdCommunicationProvider"),

                            ProviderKey =
                                SqlDataReaderHelper.GetString(
                                    rd,
                                    "ProviderKey"),

                            ProviderTitle =
                                SqlDataReaderHelper.GetString(
                                    rd,
                                    "ProviderTitle"),

                            ChannelKey =
                                SqlDataReaderHelper.GetString(
                                    rd,
                                    "ChannelKey"),

                            MessagesPerMinute =
                                SqlDataReaderHelper.GetInt(
                                    rd,
                                    "MessagesPerMinute"),

                            Description =
                                SqlDataReaderHelper.GetString(
                                    rd,
                                    "Description"),

                            IsActive =
                                SqlDataReaderHelper.GetBool(
                                    rd,
                                    "IsActive"),

                            CreateDate =
                                SqlDataReaderHelper.GetDate(
                                    rd,
                                    "CreatedAt") ?? DateTime.MinValue,

                            CreateUser =
                                SqlDataReaderHelper.GetString(
                                    rd,
                                    "CreatedBy"),

                            EditDate =
                                SqlDataReaderHelper.GetDate(
                                    rd,
                                    "UpdatedAt"),

                            EditUser =
                                SqlDataReaderHelper.GetString(
                                    rd,
                                    "UpdatedBy")
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Lists all providers, active or not, grouped by channel and then sorted by title.
        /// Description and the audit columns are left out; GetCommunicationProvider returns those.
        /// </summary>
        public DataTable GetCommunicationProviders(string connectionString)
        {
            using (SqlConnection con =
                new SqlConnection(connectionString))
            {
                con.Open();

                // Sorting by ChannelKey first keeps one channel's providers together, and
                // ProviderTitle orders them inside it; rows (email, Z), (sms, A), (email, B) come
                // back as (email, B), (email, Z), (sms, A).
                string query = @"
                SELECT
                    IdCommunicationProvider,
                    ProviderKey,
                    ProviderTitle,
                    ChannelKey,
                    MessagesPerMinute,
                    IsActive
                FROM
                    Com_CommunicationProvider
                ORDER BY
                    ChannelKey,
                    ProviderTitle";

                // The adapter is built from the query text and the open connection and takes no
                // parameters, since this list has no filter.
                using (SqlDataAdapter da =
                    new SqlDataAdapter(query, con))
                {
                    DataTable dt =
                        new DataTable();

                    // Fill builds the table's columns from the result set, so the DataTable
                    // carries the six selected column names, and an empty table still has those
                    // columns.
                    da.Fill(dt);

                    // The table keeps its rows in memory, so it stays usable after the adapter and
                    // connection are disposed.
                    return dt;
                }
            }
        }

        /// <summary>
        /// Finds the active provider that matches both the channel and the provider key, or returns
        /// null when none matches.
        /// </summary>
        public CommunicationProviderInfo GetActiveCommunicationProvider(
        string channelKey,
        string providerKey,
        string connectionString)
        {
            using (SqlConnection con =
                new SqlConnection(connectionString))
            {
                con.Open();

                // TOP 1 has no ORDER BY, so when several active rows share the same channel and
                // key, which one comes back is not fixed. Keeping one active row per pair keeps
                // the result predictable.
                string query = @"
            SELECT TOP 1
                IdCommunicationProvider,
                ProviderKey,
                ProviderTitle,
                ChannelKey,
                MessagesPerMinute,
                Description,
                IsActive,
                CreatedAt,
                CreatedBy,
                UpdatedAt,
                UpdatedBy
            FROM
                Com_CommunicationProvider
            WHERE
                ChannelKey = @ChannelKey

                AND ProviderKey = @ProviderKey

                AND IsActive = 1";

                using (SqlCommand cmd =
                    new SqlCommand(query, con))
                {
                    // Under SQL Server's default ANSI_NULLS setting, a key sent as DBNull matches
                    // no row through "=", so a missing key yields null.
                    cmd.Parameters.AddWithValue(
                        "@ChannelKey",
                        SqlParameterHelper.GetValue(channelKey));

                    // The provider key only matches together with the channel key: a provider
                    // stored with key p1 under channel sms is not returned when the channel passed
                    // is email.
                    cmd.Parameters.AddWithValue(
                        "@ProviderKey",
                        SqlParameterHelper.GetValue(providerKey));

                    // With TOP 1 in the query, at most one row arrives, and it is read once.
                    using (SqlDataReader rd =
                        cmd.ExecuteReader())
                    {
                        // A null result means no usable provider; callers must handle it before
                        // sending.
                        if (!rd.Read())
                            return null;

                        // This mapping repeats GetCommunicationProvider field for field, so a
                        // change to the columns or property names must be made in both methods.
                        // The WHERE clause admits only rows whose IsActive is 1.
                        return new CommunicationProviderInfo
                        {
                            IdCommunicationProvider =
                                SqlDataReaderHelper.GetInt(
                                    rd,
                                    "IdCommunicationProvider"),

                            ProviderKey =
                                SqlDataReaderHelper.GetString(
                                    rd,
                                    "ProviderKey"),

                            ProviderTitle =
                                SqlDataReaderHelper.GetString(
                                    rd,
                                    "ProviderTitle"),

                            ChannelKey =
                                SqlDataReaderHelper.GetString(
                                    rd,
                                    "ChannelKey"),

                            MessagesPerMinute =
                                SqlDataReaderHelper.GetInt(
                                    rd,
                                    "MessagesPerMinute"),
                            Description =
                                SqlDataReaderHelper.GetString(
                                    rd,
                                    "Description"),

                            IsActive =
                                SqlDataReaderHelper.GetBool(
                                    rd,
                                    "IsActive"),

                            CreateDate =
                                SqlDataReaderHelper.GetDate(
                                    rd,
                                    "CreatedAt") ?? DateTime.MinValue,

                            CreateUser =
                                SqlDataReaderHelper.GetString(
                                    rd,
                                    "CreatedBy"),

                            EditDate =
                                SqlDataReaderHelper.GetDate(
                                    rd,
                                    "UpdatedAt"),

                            EditUser =
                                SqlDataReaderHelper.GetString(
                                    rd,
                                    "UpdatedBy")
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the provider row only; its settings, endpoints and senders stay.
        /// </summary>
        public void DeleteCommunicationProvider(int id, string connectionString)
        {
            using (SqlConnection con =
                new SqlConnection(connectionString))
            {
                con.Open();

                // The delete is keyed by id alone, and an id that matches no row changes nothing
                // and raises no error.
                string query = @"
                DELETE FROM Com_CommunicationProvider
                WHERE IdCommunicationProvider = @IdCommunicationProvider";

                using (SqlCommand cmd =
                    new SqlCommand(query, con))
                {
                    cmd.Parameters.AddWithValue(
                        "@IdCommunicationProvider",
                        id);

                    // Any error the database raises for this delete reaches the caller as an
                    // exception from ExecuteNonQuery.
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Lists the providers of one channel, active or not, sorted by title, with the columns of
        /// GetCommunicationProviders.
        /// </summary>
        public DataTable GetProvidersByChannelKey(
            string channelKey,
            string connectionString)
        {
            using (SqlConnection con =
                new SqlConnection(connectionString))
            {
                con.Open();

                // Only ChannelKey is filtered, so this returns the same six columns as
                // GetCommunicationProviders, limited to one channel and sorted by title alone.
                string query = @"
                SELECT
                    IdCommunicationProvider,
                    ProviderKey,
                    ProviderTitle,
                    ChannelKey,
                    MessagesPerMinute,
                    IsActive
                FROM
                    Com_CommunicationProvider
                WHERE
                    ChannelKey = @ChannelKey
                ORDER BY
                    ProviderTitle";

                // The adapter uses cmd as its select command, so the parameter added after the
                // adapter is built is still there when Fill runs; both objects are disposed when
                // the block ends.
                using (SqlCommand cmd =
                    new SqlCommand(query, con))
                using (SqlDataAdapter da =
                    new SqlDataAdapter(cmd))
                {
                    cmd.Parameters.AddWithValue(
                        "@ChannelKey",
                        SqlParameterHelper.GetValue(channelKey));

                    DataTable dt =
                        new DataTable();

                    // A channel with no providers gives an empty table with the six columns, not
                    // null, so callers can check the row count instead of testing for null.
                    da.Fill(dt);

                    return dt;
                }
            }
        }
    }
}
