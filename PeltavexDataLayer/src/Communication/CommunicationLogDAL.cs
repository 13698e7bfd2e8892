/*
 * Reads and writes rows of the Com_CommunicationLog table, each row carrying a queue entry id, an
 * attempt number, a provider key, start and finish times, a success flag and the provider's reply
 * details. Each method opens its own SqlConnection from the caller's connection string, runs one
 * parameterized statement, and disposes the command and connection when it leaves, so no state is
 * shared and the methods can be called in any order. Optional values are bound through
 * SqlParameterHelper.GetValue, and single-row reads map columns back through SqlDataReaderHelper.
 * The list query joins the queue table to add recipient details and returns an untyped DataTable.
 */
using Peltavex.ViewModels.Communication;
using System;
using System.Data;
using System.Data.SqlClient;
using Peltavex.Utility.Helpers;

namespace Peltavex.DataLayer.Communication
{
    /// <summary>
    /// Holds no fields, so one instance can be reused for any number of calls and connection
    /// strings.
    /// </summary>
    public class CommunicationLogDAL
    {
        /// <summary>
        /// Adds one row built from info; IdCommunicationLog and CreateDate are not in the column
        /// list, so their values come from the table's own definition, and the new id is not
        /// returned to the caller.
        /// </summary>
        public void InsertCommunicationLog(
        CommunicationLogInfo info,
        string connectionString)
        {
            using (SqlConnection con =
                new SqlConnection(connectionString))
            {
                // The connection is opened before the command is built and is closed by the using
                // block on exit, including when ExecuteNonQuery throws.
                con.Open();

                string query = @"
                INSERT INTO Com_CommunicationLog
                (
                    IdCommunicationQueue,
                    AttemptNo,
                    ProviderKey,
                    StartedAt,
                    FinishedAt,
                    IsSuccess,
                    ProviderMessageId,
                    ProviderStatusCode,
                    ResultMessage,
                    RawResponse
                )
                VALUES
                (
                    @IdCommunicationQueue,
                    @AttemptNo,
                    @ProviderKey,
                    @StartedAt,
                    @FinishedAt,
                    @IsSuccess,
                    @ProviderMessageId,
                    @ProviderStatusCode,
                    @ResultMessage,
                    @RawResponse
                )";

                using (SqlCommand cmd =
                    new SqlCommand(query, con))
                {
                    // AddWithValue infers the SQL type from the .NET value, so the queue id,
                    // attempt number, StartedAt and IsSuccess are sent exactly as typed on info,
                    // without the helper that the optional fields pass through.
                    cmd.Parameters.AddWithValue(
                        "@IdCommunicationQueue",
                        info.IdCommunicationQueue);

                    cmd.Parameters.AddWithValue(
                        "@AttemptNo",
                        info.AttemptNo);

                    // ProviderKey and the other optional fields go through
                    // SqlParameterHelper.GetValue, keeping their binding the same here and in
                    // UpdateCommunicationLog.
                    cmd.Parameters.AddWithValue(
                        "@ProviderKey",
                        SqlParameterHelper.GetValue(info.ProviderKey));

                    cmd.Parameters.AddWithValue(
                        "@StartedAt",
                        info.StartedAt);

                    cmd.Parameters.AddWithValue(
                        "@FinishedAt",
                        SqlParameterHelper.GetValue(info.FinishedAt));

                    cmd.Parameters.AddWithValue(
                        "@IsSuccess",
                        info.IsSuccess);

                    cmd.Parameters.AddWithValue(
                        "@ProviderMessageId",
                        SqlParameterHelper.GetValue(info.ProviderMessageId));

                    cmd.Parameters.AddWithValue(
                        "@ProviderStatusCode",
                        SqlParameterHelper.GetValue(info.ProviderStatusCode));

                    cmd.Parameters.AddWithValue(
                        "@ResultMessage",
                        SqlParameterHelper.GetValue(info.ResultMessage));

                    cmd.Parameters.AddWithValue(
                        "@RawResponse",
                        SqlParameterHelper.GetValue(info.RawResponse));

                    // The affected-row count is discarded, so the method does not check that a row
                    // was written.
                    cmd.ExecuteNonQuery();
                }
            }
        }


        /// <summary>
        /// Overwrites every stored column except IdCommunicationLog and CreateDate on the row whose
        /// id is info.IdCommunicationLog, so info must be fully populated, for example one read
        /// back with GetCommunicationLog; any field left unset on info replaces the stored value.
        /// If no row has that id, nothing changes and no error is raised, because the affected-row
        /// count is ignored.
        /// </summary>
        public void UpdateCommunicationLog(
        CommunicationLogInfo info,
        string connectionString)
        {
            using (SqlConnection con =
                new SqlConnection(connectionString))
            {
                con.Open();

                string query = @"
                UPDATE Com_CommunicationLog
                SET
                    IdCommunicationQueue = @IdCommunicationQueue,
                    AttemptNo = @AttemptNo,
                    ProviderKey = @ProviderKey,
                    StartedAt = @StartedAt,
                    FinishedAt = @FinishedAt,
                    IsSuccess = @IsSuccess,
                    ProviderMessageId = @ProviderMessageId,
                    ProviderStatusCode = @ProviderStatusCode,
                    ResultMessage = @ResultMessage,
                    RawResponse = @RawResponse
                WHERE
                    IdCommunicationLog = @IdCommunicationLog";

                using (SqlCommand cmd =
                    new SqlCommand(query, con))
                {
                    // SqlClient matches parameters by name, so adding the WHERE key first does not
                    // need to follow its place in the statement.
                    cmd.Parameters.AddWithValue(
                        "@IdCommunicationLog",
                        info.IdCommunicationLog);

                    cmd.Parameters.AddWithValue(
                        "@IdCommunicationQueue",
                        info.IdCommunicationQueue);

                    cmd.Parameters.AddWithValue(
                        "@AttemptNo",
                        info.AttemptNo);

                    cmd.Parameters.AddWithValue(
                        "@ProviderKey",
                        SqlParameterHelper.GetValue(info.ProviderKey));

                    cmd.Parameters.AddWithValue(
                        "@StartedAt",
                        info.StartedAt);

                    cmd.Parameters.AddWithValue(
                        "@FinishedAt",
                        SqlParameterHelper.GetValue(info.FinishedAt));

                    cmd.Parameters.AddWithValue(
                        "@IsSuccess",
                        info.IsSuccess);

                    cmd.Parameters.AddWithValue(
                        "@ProviderMessageId",
                        SqlParameterHelper.GetValue(info.ProviderMessageId));

                    cmd.Parameters.AddWithValue(
                        "@ProviderStatusCode",
                        SqlParameterHelper.GetValue(info.ProviderStatusCode));

                    cmd.Parameters.AddWithValue(
                        "@ResultMessage",
                        SqlParameterHelper.GetValue(info.ResultMessage));

                    cmd.Parameters.AddWithValue(
                        "@RawResponse",
                        SqlParameterHelper.GetValue(info.RawResponse));

                    cmd.ExecuteNonQuery();
                }
            }
        }


        /// <summary>
        /// Returns the row with the given id mapped to a CommunicationLogInfo, or null when no row
        /// has that id.
        /// </summary>
        public CommunicationLogInfo GetCommunicationLog(
        long id,
        string connectionString)
        {
            using (SqlConnection con =
                new SqlConnection(connectionString))
            {
                con.Open();

                string query = @"
                SELECT
                    IdCommunicationLog,
                    IdCommunicationQueue,
                    AttemptNo,
                    ProviderKey,
                    StartedAt,
                    FinishedAt,
                    IsSuccess,
                    ProviderMessageId,
                    ProviderStatusCode,
                    ResultMessage,
                    RawResponse,
                    CreateDate
                FROM
                    Com_CommunicationLog
                WHERE
                    IdCommunicationLog = @IdCommunicationLog";

                using (SqlCommand cmd =
                    new SqlCommand(query, con))
                {
                    cmd.Parameters.AddWithValue(
                        "@IdCommunicationLog",
                        id);

                    using (SqlDataReader rd =
                        cmd.ExecuteReader())
                    {
                        // Only the first row is read; any further rows that match the id are
                        // ignored.
                        if (!rd.Read())
                            return null;

                        // The two ids are converted directly, so a DBNull in either column makes
                        // Convert.ToInt64 throw InvalidCastException. AttemptNo is read as an int
                        // and narrowed with Convert.ToInt16, which throws OverflowException
                        // outside -32768 to 32767, for example 40000. StartedAt and CreateDate
                        // fall back to DateTime.MinValue when the helper gives null, while
                        // FinishedAt keeps null so an unfinished attempt stays distinguishable.
                        return new CommunicationLogInfo
                        {
                            IdCommunicationLog =
                                Convert.ToInt64(
                                    rd["IdCommunicationLog"]),

                            IdCommunicationQueue =
                                Convert.ToInt64(
                                    rd["IdCommunicationQueue"]),

                            AttemptNo =
                                Convert.ToInt16(
                                    SqlDataReaderHelper.GetInt(
                                        rd,
                                        "AttemptNo")),

                            ProviderKey =
                                SqlDataReaderHelper.GetString(
                                    rd,
                                    "ProviderKey"),

                            StartedAt =
                                SqlDataReaderHelper.GetDate(
                                    rd,
                                    "StartedAt") ?? DateTime.MinValue,

                            FinishedAt =
                                SqlDataReaderHelper.GetDate(
                                    rd,
                                    "FinishedAt"),

                            IsSuccess =
                                SqlDataReaderHelper.GetBool(
                                    rd,
                                    "IsSuccess"),

                            ProviderMessageId =
                                SqlDataReaderHelper.GetString(
                                    rd,
                                    "ProviderMessageId"),

                            ProviderStatusCode =
                                SqlDataReaderHelper.GetString(
                                    rd,
                                    "ProviderStatusCode"),

                            ResultMessage =
                                SqlDataReaderHelper.GetString(
                                    rd,
                                    "ResultMessage"),

                            RawResponse =
                                SqlDataReaderHelper.GetString(
                                    rd,
                                    "RawResponse"),

                            CreateDate =
                                SqlDataReaderHelper.GetDate(
                                    rd,
                                    "CreateDate") ?? DateTime.MinValue
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Returns every log row joined to its queue entry, with no filter or paging, newest
        /// CreateDate first; rows sharing a CreateDate are ordered by IdCommunicationLog
        /// descending, so their order is fixed. RawResponse is left out of the list. The INNER JOIN
        /// drops any log row whose IdCommunicationQueue has no matching queue row, and
        /// RecipientAddress is exposed under the column name RecipientMobile, the name callers must
        /// read.
        /// </summary>
        public DataTable GetCommunicationLogs(
        string connectionString)
        {
            using (SqlConnection con =
                new SqlConnection(connectionString))
            {
                con.Open();

                string query = @"
                SELECT
                    L.IdCommunicationLog,
                    L.IdCommunicationQueue,
                    L.AttemptNo,
                    L.ProviderKey,
                    L.StartedAt,
                    L.FinishedAt,
                    L.IsSuccess,
                    L.ProviderMessageId,
                    L.ProviderStatusCode,
                    L.ResultMessage,
                    L.CreateDate,
                    Q.RecipientName,
                    Q.RecipientAddress AS RecipientMobile
                FROM
                    Com_CommunicationLog L
                    INNER JOIN Com_CommunicationQueue Q
                        ON L.IdCommunicationQueue =
                           Q.IdCommunicationQueue
                ORDER BY
                    L.CreateDate DESC,
                    L.IdCommunicationLog DESC";

                // Fill on an already open connection leaves it open, and the outer using closes it
                // once the table is returned; the column types of the DataTable come from the
                // result set's schema.
                using (SqlDataAdapter da =
                    new SqlDataAdapter(query, con))
                {
                    DataTable dt =
                        new DataTable();

                    da.Fill(dt);

                    return dt;
                }
            }
        }
    }
}
