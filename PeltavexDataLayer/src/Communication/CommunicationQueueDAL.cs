/*
 * Keeps queued messages in the database table Com_CommunicationQueue and moves them through a
 * lifecycle driven by status codes that the caller passes in. Enqueue inserts a row, and
 * GetPending claims due pending rows by switching them to processing in one locked update; a
 * worker then settles each claimed row with MarkSent or MarkFailed. ReleaseStuckItems returns rows
 * that stayed in processing too long, Requeue and RequeueAllFailed send rows back to pending, and
 * Delete and DeleteAllUnsent remove only pending or failed rows. GetRecentItems, GetFailed and
 * GetQueueSummary read the table for display. GetRecentItems, GetPending and GetFailed all turn
 * rows into items through MapQueueItem.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using Peltavex.Utility.Helpers;
using Peltavex.ViewModels.Communication;

namespace Peltavex.DataLayer.Communication
{
    /// <summary>
    /// Holds no fields, so an instance carries no state between calls. Every method opens its own
    /// SqlConnection from the given connection string and disposes it before returning. Status
    /// values are bytes supplied by the caller rather than constants defined here, so all callers
    /// must agree on the same codes for pending, processing, sent and failed.
    /// </summary>
    public class CommunicationQueueDAL
    {
        /// <summary>
        /// Inserts one queue row from the given item in a single statement. IdCommunicationQueue,
        /// CreatedAt and ProcessingAt are not written here, so whatever the table produces for them
        /// is what the readers below return and what the pending order by CreatedAt relies on.
        /// </summary>
        public void Enqueue(CommunicationQueueInfo item, string connectionString)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                conn.Open();

                // The column list and the VALUES list must keep the same order and count, 19 each;
                // a new column must be added in both places and given a matching parameter below.
                string sql = @"
                    INSERT INTO Com_CommunicationQueue
                    (
                        CorrelationId,
                        RuleId,
                        TemplateId,
                        EventKey,
                        ReferenceTypeKey,
                        ReferenceId,
                        ChannelKey,
                        ProviderKey,
                        SenderNumber,
                        RecipientAddress,
                        RecipientName,
                        Subject,
                        Body,
                        Priority,
                        Status,
                        RetryCount,
                        ScheduledAt,
                        SentAt,
                        LastError
                    )
                    VALUES
                    (
                        @CorrelationId,
                        @RuleId,
                        @TemplateId,
                        @EventKey,
                        @ReferenceTypeKey,
                        @ReferenceId,
                        @ChannelKey,
                        @ProviderKey,
                        @SenderNumber,
                        @RecipientAddress,
                        @RecipientName,
                        @Subject,
                        @Body,
                        @Priority,
                        @Status,
                        @RetryCount,
                        @ScheduledAt,
                        @SentAt,
                        @LastError
                    )";

                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    // AddWithValue infers each SQL type from the .NET value, while the other
                    // methods declare their parameter types explicitly. Text and optional fields
                    // go through SqlParameterHelper.GetValue, and these fields are passed as they
                    // are.
                    cmd.Parameters.AddWithValue("@CorrelationId", item.CorrelationId);
                    cmd.Parameters.AddWithValue("@RuleId", item.RuleId);
                    cmd.Parameters.AddWithValue("@TemplateId", item.TemplateId);
                    cmd.Parameters.AddWithValue("@EventKey", SqlParameterHelper.GetValue(item.EventKey));
                    cmd.Parameters.AddWithValue("@ReferenceTypeKey", SqlParameterHelper.GetValue(item.ReferenceTypeKey));
                    cmd.Parameters.AddWithValue("@ReferenceId", SqlParameterHelper.GetValue(item.ReferenceId));
                    cmd.Parameters.AddWithValue("@ChannelKey", SqlParameterHelper.GetValue(item.ChannelKey));
                    cmd.Parameters.AddWithValue("@ProviderKey", SqlParameterHelper.GetValue(item.ProviderKey));
                    cmd.Parameters.AddWithValue("@SenderNumber", SqlParameterHelper.GetValue(item.SenderNumber));
                    cmd.Parameters.AddWithValue("@RecipientAddress", SqlParameterHelper.GetValue(item.RecipientAddress));
                    cmd.Parameters.AddWithValue("@RecipientName", SqlParameterHelper.GetValue(item.RecipientName));
                    cmd.Parameters.AddWithValue("@Subject", SqlParameterHelper.GetValue(item.Subject));
                    cmd.Parameters.AddWithValue("@Body", SqlParameterHelper.GetValue(item.Body));
                    cmd.Parameters.AddWithValue("@Priority", item.Priority);
                    // The Status written is whatever the caller set on the item; GetPending claims
                    // the row only if it equals the pendingStatus passed there.
                    cmd.Parameters.AddWithValue("@Status", item.Status);
                    cmd.Parameters.AddWithValue("@RetryCount", item.RetryCount);
                    // A ScheduledAt with no value makes the row due at once, because GetPending
                    // accepts rows where ScheduledAt IS NULL.
                    cmd.Parameters.AddWithValue("@ScheduledAt", SqlParameterHelper.GetValue(item.ScheduledAt));
                    cmd.Parameters.AddWithValue("@SentAt", SqlParameterHelper.GetValue(item.SentAt));
                    cmd.Parameters.AddWithValue("@LastError", SqlParameterHelper.GetValue(item.LastError));

                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns up to count rows in any state for display, ordered by a computed group rather
        /// than by Status. A count of zero or less returns an empty list without opening a
        /// connection.
        /// </summary>
        public List<CommunicationQueueInfo> GetRecentItems(int count, string connectionString)
        {
            List<CommunicationQueueInfo> items = new List<CommunicationQueueInfo>();

            if (count <= 0)
                return items;

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                conn.Open();

                // The first CASE sorts rows into four groups by column values alone. Group 0 is
                // not sent, not processing, and LastError null or empty. Group 1 is not sent,
                // processing, and no error. Group 2 is any row with SentAt set, even one with an
                // error. Group 3 is everything else. ReleaseStuckItems clears ProcessingAt but
                // writes a LastError, so a released row lands in group 3 here even though it is
                // pending again.
                string sql = @"
        SELECT TOP (@Count)
            IdCommunicationQueue,
            CorrelationId,
            RuleId,
            TemplateId,
            EventKey,
            ReferenceTypeKey,
            ReferenceId,
            ChannelKey,
            ProviderKey,
            SenderNumber,
            RecipientAddress,
            RecipientName,
            Subject,
            Body,
            Priority,
            Status,
            RetryCount,
            CreatedAt,
            ScheduledAt,
            ProcessingAt,
            SentAt,
            LastError
        FROM
            Com_CommunicationQueue
        ORDER BY

            -- 1: پیام های سالم و در انتظار ارسال
            CASE
                WHEN SentAt IS NULL
                     AND ProcessingAt IS NULL
                     AND ISNULL(LastError, N'') = N''
                    THEN 0

                -- 2: پیام در حال پردازش
                WHEN SentAt IS NULL
                     AND ProcessingAt IS NOT NULL
                     AND ISNULL(LastError, N'') = N''
                    THEN 1

                -- 3: پیام های ارسال شده
                WHEN SentAt IS NOT NULL
                    THEN 2

                -- 4: خطادارها همیشه ته صف نمایشی
                ELSE 3
            END ASC,

            -- برای پیام های در انتظار،
            -- دقیقاً ترتیب واقعی صف ارسال
            CASE
                WHEN SentAt IS NULL
                     AND ProcessingAt IS NULL
                     AND ISNULL(LastError, N'') = N''
                    THEN Priority
            END ASC,

            CASE
                WHEN SentAt IS NULL
                     AND ProcessingAt IS NULL
                     AND ISNULL(LastError, N'') = N''
                    THEN CreatedAt
            END ASC,

            CASE
                WHEN SentAt IS NULL
                     AND ProcessingAt IS NULL
                     AND ISNULL(LastError, N'') = N''
                    THEN IdCommunicationQueue
            END ASC,

            -- داخل گروه های دیگر جدیدترین بالا باشد
            IdCommunicationQueue DESC";

                // The three CASE keys after the group apply only to group 0 and are NULL for all
                // other rows, so those rows tie on them. Group 0 therefore follows the Priority,
                // CreatedAt, Id order that GetPending claims in, and the final Id DESC puts the
                // newest first in the other groups. For example, pending rows A (priority 1) and B
                // (priority 2) and sent rows with ids 50 and 60 come out as A, B, 60, 50.
                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    // TOP (@Count) takes a typed int parameter, so the row limit is never built
                    // into the SQL text.
                    cmd.Parameters.Add("@Count", SqlDbType.Int).Value = count;

                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Every column name that MapQueueItem reads must appear in the SELECT
                            // list above.
                            items.Add(MapQueueItem(reader));
                        }
                    }
                }
            }

            return items;
        }
        /// <summary>
        /// Claims up to count due pending rows in one statement and returns them already switched
        /// to processingStatus. The claimed rows stay in that state until MarkSent, MarkFailed,
        /// Requeue or ReleaseStuckItems changes them. A count of zero or less returns an empty
        /// list.
        /// </summary>
        public List<CommunicationQueueInfo> GetPending(int count, byte pendingStatus, byte processingStatus, string connectionString)
        {
            List<CommunicationQueueInfo> items = new List<CommunicationQueueInfo>();

            if (count <= 0)
                return items;

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                conn.Open();

                // UPDLOCK and ROWLOCK lock the chosen rows for update, and READPAST skips rows
                // that another session already holds. Two workers calling at the same time
                // therefore take different rows instead of blocking or claiming the same one. The
                // CTE picks rows with the pending Status whose ScheduledAt is empty or not later
                // than the database clock: lowest Priority number first, then oldest CreatedAt,
                // then lowest Id. The UPDATE through the CTE sets the new status and ProcessingAt,
                // and OUTPUT INSERTED returns the values after that change.
                string sql = @"
                    ;WITH PendingItems AS
                    (
                        SELECT TOP (@Count)
                            *
                        FROM
                            Com_CommunicationQueue WITH
                            (
                                UPDLOCK,
                                READPAST,
                                ROWLOCK
                            )
                        WHERE
                            Status = @PendingStatus
                            AND
                            (
                                ScheduledAt IS NULL
                                OR ScheduledAt <= GETDATE()
                            )
                        ORDER BY
                            Priority ASC,
                            CreatedAt ASC,
                            IdCommunicationQueue ASC
                    )
                    UPDATE PendingItems
                    SET
                        Status = @ProcessingStatus,
                        ProcessingAt = GETDATE()
                    OUTPUT
                        INSERTED.IdCommunicationQueue,
                        INSERTED.CorrelationId,
                        INSERTED.RuleId,
                        INSERTED.TemplateId,
                        INSERTED.EventKey,
                        INSERTED.ReferenceTypeKey,
                        INSERTED.ReferenceId,
                        INSERTED.ChannelKey,
                        INSERTED.ProviderKey,
                        INSERTED.SenderNumber,
                        INSERTED.RecipientAddress,
                        INSERTED.RecipientName,
                        INSERTED.Subject,
                        INSERTED.Body,
                        INSERTED.Priority,
                        INSERTED.Status,
                        INSERTED.RetryCount,
                        INSERTED.CreatedAt,
                        INSERTED.ScheduledAt,
                        INSERTED.ProcessingAt,
                        INSERTED.SentAt,
                        INSERTED.LastError;";

                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    // The status parameters are declared TinyInt to match the byte arguments.
                    cmd.Parameters.Add("@Count", SqlDbType.Int).Value = count;
                    cmd.Parameters.Add("@PendingStatus", SqlDbType.TinyInt).Value = pendingStatus;
                    cmd.Parameters.Add("@ProcessingStatus", SqlDbType.TinyInt).Value = processingStatus;

                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // OUTPUT reports INSERTED values, so each mapped item already has
                            // Status equal to processingStatus and a ProcessingAt taken from the
                            // database clock.
                            items.Add(MapQueueItem(reader));
                        }
                    }
                }
            }

            return items;
        }
        /// <summary>
        /// Reads up to count rows whose Status equals failedStatus without changing them. A count
        /// of zero or less returns an empty list.
        /// </summary>
        public List<CommunicationQueueInfo> GetFailed(int count, byte failedStatus, string connectionString)
        {
            List<CommunicationQueueInfo> items = new List<CommunicationQueueInfo>();

            if (count <= 0)
                return items;

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                conn.Open();

                // The SQL ORDER BY decides which rows TOP keeps: lowest Priority number first,
                // then lowest Id. With count 2 and failed rows (priority 1, id 9), (priority 1, id
                // 4) and (priority 0, id 7), it keeps ids 7 and 4.
                string sql = @"
                    SELECT TOP (@Count)
                        IdCommunicationQueue,
                        CorrelationId,
                        RuleId,
                        TemplateId,
                        EventKey,
                        ReferenceTypeKey,
                        ReferenceId,
                        ChannelKey,
                        ProviderKey,
                        SenderNumber,
                        RecipientAddress,
                        RecipientName,
                        Subject,
                        Body,
                        Priority,
                        Status,
                        RetryCount,
                        CreatedAt,
                        ScheduledAt,
                        ProcessingAt,
                        SentAt,
                        LastError
                    FROM
                        Com_CommunicationQueue
                    WHERE
                        Status = @FailedStatus
                    ORDER BY
                        Priority ASC,
                        IdCommunicationQueue ASC";

                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    cmd.Parameters.Add("@Count", SqlDbType.Int).Value = count;
                    cmd.Parameters.Add("@FailedStatus", SqlDbType.TinyInt).Value = failedStatus;

                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            items.Add(MapQueueItem(reader));
                        }
                    }
                }

                // The kept rows are then reordered in memory by Priority, CreatedAt and Id. This
                // changes only the order of the rows already chosen, not which rows are returned.
                return items
                    .OrderBy(item => item.Priority)
                    .ThenBy(item => item.CreatedAt)
                    .ThenBy(item => item.IdCommunicationQueue)
                    .ToList();
            }
        }
        /// <summary>
        /// Returns rows stuck in processingStatus to pendingStatus once their ProcessingAt is at
        /// least processingTimeoutMinutes old, and reports how many rows changed. A timeout of zero
        /// or less throws before any connection is opened.
        /// </summary>
        public int ReleaseStuckItems(int processingTimeoutMinutes, byte pendingStatus, byte processingStatus, string connectionString)
        {
            if (processingTimeoutMinutes <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(processingTimeoutMinutes));
            }

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                conn.Open();

                // The cutoff is the current time minus the timeout. With a 10 minute timeout, a
                // row claimed 12 minutes ago is released and one claimed 8 minutes ago is not.
                // Released rows get ScheduledAt set to now, so GetPending can claim them on its
                // next call, and they get a fixed message in LastError. RetryCount is left as it
                // was.
                string sql = @"
        UPDATE
            Com_CommunicationQueue
        SET
            Status = @PendingStatus,
            ProcessingAt = NULL,
            ScheduledAt = GETDATE(),
            LastError =
                N'پردازش قبلی تکمیل نشد و پیام مجدداً وارد صف شد.'
        WHERE
            Status = @ProcessingStatus
            AND ProcessingAt IS NOT NULL
            AND ProcessingAt <=
                DATEADD(
                    MINUTE,
                    -@ProcessingTimeoutMinutes,
                    GETDATE()
                )";

                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    cmd.Parameters.Add(
                        "@ProcessingTimeoutMinutes",
                        SqlDbType.Int).Value = processingTimeoutMinutes;

                    cmd.Parameters.Add(
                        "@PendingStatus",
                        SqlDbType.TinyInt).Value = pendingStatus;

                    cmd.Parameters.Add(
                        "@ProcessingStatus",
                        SqlDbType.TinyInt).Value = processingStatus;

                    // The affected row count equals the number of items released; it is 0 when
                    // nothing was stuck.
                    return cmd.ExecuteNonQuery();
                }
            }
        }
        /// <summary>
        /// Builds one item from the current reader row by column name, so any query that passes its
        /// reader here must select all 22 columns read below; a missing column makes the reader's
        /// indexer throw. A null Id becomes 0, a null CorrelationId becomes Guid.Empty and a null
        /// CreatedAt becomes DateTime.MinValue, while ScheduledAt, ProcessingAt and SentAt stay
        /// null. Status is read as an int and passed to Convert.ToByte, which throws
        /// OverflowException for values outside 0 to 255.
        /// </summary>
        private CommunicationQueueInfo MapQueueItem(SqlDataReader reader)
        {
            return new CommunicationQueueInfo
            {
                IdCommunicationQueue =
                    reader["IdCommunicationQueue"] == DBNull.Value
                        ? 0L
                        : Convert.ToInt64(reader["IdCommunicationQueue"]),

                CorrelationId =
                    reader["CorrelationId"] == DBNull.Value
                        ? Guid.Empty
                        : (Guid)reader["CorrelationId"],

                RuleId = SqlDataReaderHelper.GetInt(reader, "RuleId"),

                TemplateId = SqlDataReaderHelper.GetInt(reader, "TemplateId"),

                EventKey = SqlDataReaderHelper.GetString(reader, "EventKey"),

                ReferenceTypeKey = SqlDataReaderHelper.GetString(reader, "ReferenceTypeKey"),

                ReferenceId = SqlDataReaderHelper.GetString(reader, "ReferenceId"),

                ChannelKey = SqlDataReaderHelper.GetString(reader, "ChannelKey"),

                ProviderKey = SqlDataReaderHelper.GetString(reader, "ProviderKey"),

                SenderNumber = SqlDataReaderHelper.GetString(reader, "SenderNumber"),

                RecipientAddress = SqlDataReaderHelper.GetString(reader, "RecipientAddress"),

                RecipientName = SqlDataReaderHelper.GetString(reader, "RecipientName"),

                Subject = SqlDataReaderHelper.GetString(reader, "Subject"),

                Body = SqlDataReaderHelper.GetString(reader, "Body"),

                Priority = SqlDataReaderHelper.GetInt(reader, "Priority"),

                Status = Convert.ToByte(
                    SqlDataReaderHelper.GetInt(reader, "Status")),

                RetryCount = SqlDataReaderHelper.GetInt(reader, "RetryCount"),

                CreatedAt =
                    SqlDataReaderHelper.GetDate(reader, "CreatedAt")
                    ?? DateTime.MinValue,

                ScheduledAt =
                    SqlDataReaderHelper.GetDate(reader, "ScheduledAt"),

                ProcessingAt =
                    reader["ProcessingAt"] == DBNull.Value
                        ? (DateTime?)null
                        : Convert.ToDateTime(reader["ProcessingAt"]),

                SentAt =
                    SqlDataReaderHelper.GetDate(reader, "SentAt"),

                LastError =
                    SqlDataReaderHelper.GetString(reader, "LastError")
            };
        }

        /// <summary>
        /// Sets the row to sentStatus with SentAt taken from the database clock, and clears
        /// ProcessingAt and LastError, so GetRecentItems places it in the sent group. The update
        /// matches on Id only, not on the current status. An Id that matches no row changes nothing
        /// and raises no error.
        /// </summary>
        public void MarkSent(long idCommunicationQueue, byte sentStatus, string connectionString)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                conn.Open();

                string sql = @"
        UPDATE
            Com_CommunicationQueue
        SET
            Status = @SentStatus,
            SentAt = GETDATE(),
            ProcessingAt = NULL,
            LastError = NULL
        WHERE
            IdCommunicationQueue =
                @IdCommunicationQueue";

                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    cmd.Parameters.Add(
                        "@IdCommunicationQueue",
                        SqlDbType.BigInt).Value = idCommunicationQueue;

                    cmd.Parameters.Add(
                        "@SentStatus",
                        SqlDbType.TinyInt).Value = sentStatus;

                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Sets failedStatus, adds one to RetryCount, stores errorMessage in LastError and clears
        /// ProcessingAt, leaving SentAt untouched. The update matches on Id only. GetPending does
        /// not pick up a failed row until Requeue or RequeueAllFailed sets it back to pending.
        /// </summary>
        public void MarkFailed(
            long idCommunicationQueue,
            string errorMessage,
            byte failedStatus,
            string connectionString)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                conn.Open();

                string sql = @"
                UPDATE
                    Com_CommunicationQueue
                SET
                    Status = @FailedStatus,
                    RetryCount = RetryCount + 1,
                    LastError = @LastError,
                    ProcessingAt = NULL
                WHERE
                    IdCommunicationQueue = @IdCommunicationQueue";

                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    cmd.Parameters.Add(
                        "@IdCommunicationQueue",
                        SqlDbType.BigInt).Value = idCommunicationQueue;

                    cmd.Parameters.Add(
                        "@FailedStatus",
                        SqlDbType.TinyInt).Value = failedStatus;

                    // Size -1 declares the parameter as NVarChar(max), so the parameter itself
                    // does not cap the length of the error text.
                    cmd.Parameters.Add(
                        "@LastError",
                        SqlDbType.NVarChar,
                        -1).Value = SqlParameterHelper.GetValue(errorMessage);

                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Puts one row back to pendingStatus and clears ProcessingAt, SentAt and LastError,
        /// keeping RetryCount. The update matches on Id only, whatever the current status, so it
        /// also resets a row that was sent or is processing.
        /// </summary>
        public void Requeue(
            long idCommunicationQueue,
            DateTime? scheduledAt,
            byte pendingStatus,
            string connectionString)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                conn.Open();

                string sql = @"
        UPDATE
            Com_CommunicationQueue
        SET
            Status = @PendingStatus,
            ScheduledAt = @ScheduledAt,
            ProcessingAt = NULL,
            SentAt = NULL,
            LastError = NULL
        WHERE
            IdCommunicationQueue =
                @IdCommunicationQueue";

                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    cmd.Parameters.Add(
                        "@IdCommunicationQueue",
                        SqlDbType.BigInt).Value = idCommunicationQueue;

                    cmd.Parameters.Add(
                        "@PendingStatus",
                        SqlDbType.TinyInt).Value = pendingStatus;

                    // A null scheduledAt stores NULL, which makes the row due at once. A later
                    // time keeps GetPending from claiming the row until the database clock reaches
                    // it.
                    cmd.Parameters.Add(
                        "@ScheduledAt",
                        SqlDbType.DateTime).Value =
                        SqlParameterHelper.GetValue(scheduledAt);

                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Moves every row with failedStatus back to pendingStatus in one statement. All moved rows
        /// share the same scheduledAt, have ProcessingAt, SentAt and LastError cleared, and keep
        /// their RetryCount. Returns the number of rows moved, which is 0 when none had failed.
        /// </summary>
        public int RequeueAllFailed(
            DateTime scheduledAt,
            byte pendingStatus,
            byte failedStatus,
            string connectionString)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = new SqlCommand(@"
                UPDATE Com_CommunicationQueue
                SET
                    Status = @PendingStatus,
                    ScheduledAt = @ScheduledAt,
                    ProcessingAt = NULL,
                    SentAt = NULL,
                    LastError = NULL
                WHERE Status = @FailedStatus", conn))
            {
                cmd.Parameters.Add(
                    "@PendingStatus",
                    SqlDbType.TinyInt).Value = pendingStatus;

                cmd.Parameters.Add(
                    "@FailedStatus",
                    SqlDbType.TinyInt).Value = failedStatus;

                cmd.Parameters.Add(
                    "@ScheduledAt",
                    SqlDbType.DateTime).Value = scheduledAt;

                // The connection is opened only after the command and its parameters are built;
                // the stacked using blocks dispose both.
                conn.Open();

                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes one row only while it is pending or failed. For a processing or sent row, or an
        /// unknown Id, nothing is deleted and 0 is returned, so callers can use the result to tell
        /// whether the delete happened.
        /// </summary>
        public int Delete(
            long idCommunicationQueue,
            byte pendingStatus,
            byte failedStatus,
            string connectionString)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = new SqlCommand(@"
        DELETE FROM Com_CommunicationQueue
        WHERE IdCommunicationQueue = @IdCommunicationQueue
          AND Status IN (@PendingStatus, @FailedStatus)", conn))
            {
                cmd.Parameters.Add(
                    "@IdCommunicationQueue",
                    SqlDbType.BigInt).Value = idCommunicationQueue;

                cmd.Parameters.Add(
                    "@PendingStatus",
                    SqlDbType.TinyInt).Value = pendingStatus;

                cmd.Parameters.Add(
                    "@FailedStatus",
                    SqlDbType.TinyInt).Value = failedStatus;

                conn.Open();

                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Removes every pending and failed row in one statement and returns how many were removed.
        /// Rows in any other status, such as processing or sent, stay.
        /// </summary>
        public int DeleteAllUnsent(
            byte pendingStatus,
            byte failedStatus,
            string connectionString)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = new SqlCommand(@"
        DELETE FROM Com_CommunicationQueue
        WHERE Status IN (@PendingStatus, @FailedStatus)", conn))
            {
                cmd.Parameters.Add(
                    "@PendingStatus",
                    SqlDbType.TinyInt).Value = pendingStatus;

                cmd.Parameters.Add(
                    "@FailedStatus",
                    SqlDbType.TinyInt).Value = failedStatus;

                conn.Open();

                return cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Counts pending, processing and failed rows in a single query with conditional SUMs. Rows
        /// with any other status are not counted in any of the three totals.
        /// </summary>
        public CommunicationQueueSummaryInfo GetQueueSummary(
            byte pendingStatus,
            byte processingStatus,
            byte failedStatus,
            string connectionString)
        {
            CommunicationQueueSummaryInfo summary =
                new CommunicationQueueSummaryInfo();

            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = new SqlCommand(@"
        SELECT
            SUM(
                CASE
                    WHEN Status = @PendingStatus
                        THEN 1
                    ELSE 0
                END) AS PendingCount,

            SUM(
                CASE
                    WHEN Status = @ProcessingStatus
                        THEN 1
                    ELSE 0
                END) AS ProcessingCount,

            SUM(
                CASE
                    WHEN Status = @FailedStatus
                        THEN 1
                    ELSE 0
                END) AS FailedCount
        FROM Com_CommunicationQueue", conn))
            {
                cmd.Parameters.Add(
                    "@PendingStatus",
                    SqlDbType.TinyInt).Value = pendingStatus;

                cmd.Parameters.Add(
                    "@ProcessingStatus",
                    SqlDbType.TinyInt).Value = processingStatus;

                cmd.Parameters.Add(
                    "@FailedStatus",
                    SqlDbType.TinyInt).Value = failedStatus;

                conn.Open();

                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    // The aggregate query yields one row even for an empty table, but there each
                    // SUM is NULL, and these checks turn that into 0. For example, a table with 3
                    // pending rows and nothing else gives 3, 0, 0.
                    if (reader.Read())
                    {
                        summary.PendingCount =
                            reader["PendingCount"] == DBNull.Value
                            ? 0
                            : Convert.ToInt32(reader["PendingCount"]);

                        summary.ProcessingCount =
                            reader["ProcessingCount"] == DBNull.Value
                            ? 0
                            : Convert.ToInt32(reader["ProcessingCount"]);

                        summary.FailedCount =
                            reader["FailedCount"] == DBNull.Value
                            ? 0
                            : Convert.ToInt32(reader["FailedCount"]);
                    }
                }
            }

            return summary;
        }
    }
}
