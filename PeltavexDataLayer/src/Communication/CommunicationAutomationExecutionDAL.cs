/*
 * Reads, inserts and updates rows of dbo.Com_CommunicationAutomationExecution, where each row ties
 * an automation key to a reference type and a reference id, with a last execution time and an
 * execution count. Every method opens its own SqlConnection from the given connection string, runs
 * one parameterized statement and disposes everything before it returns, so no transaction spans
 * two calls. Get finds the active row for a key triple and supplies the
 * IdCommunicationAutomationExecution that UpdateExecution needs to address a row. Insert returns
 * nothing, so the id of a new row is only available through a later Get.
 */
using System;
using System.Data.SqlClient;
using Peltavex.ViewModels.Communication.Automation;

namespace Peltavex.DataLayer.Communication
{
    public class CommunicationAutomationExecutionDAL
    {
        /// <summary>
        /// Returns null when no active row matches all three keys. Only rows with IsActive = 1 are
        /// seen, so a deactivated row for the same keys counts as absent. If several active rows
        /// match, TOP 1 has no ORDER BY, so SQL Server picks which one is returned.
        /// </summary>
        public CommunicationAutomationExecutionInfo Get(
            string automationKey,
            string referenceTypeKey,
            string referenceId,
            string connectionString)
        {
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            {
                using (SqlCommand cmd =
                       new SqlCommand(
                           @"SELECT TOP 1
                    IdCommunicationAutomationExecution,
                    AutomationKey,
                    ReferenceTypeKey,
                    ReferenceId,
                    LastExecutedAt,
                    ExecutionCount,
                    IsActive,
                    CreateDate,
                    CreateUser,
                    ModifyDate,
                    ModifyUser
                  FROM dbo.Com_CommunicationAutomationExecution
                  WHERE AutomationKey = @AutomationKey
                    AND ReferenceTypeKey = @ReferenceTypeKey
                    AND ReferenceId = @ReferenceId
                    AND IsActive = 1",
                           conn))
                {
                    cmd.Parameters.AddWithValue(
                        "@AutomationKey",
                        automationKey);

                    cmd.Parameters.AddWithValue(
                        "@ReferenceTypeKey",
                        referenceTypeKey);

                    cmd.Parameters.AddWithValue(
                        "@ReferenceId",
                        referenceId);

                    // The connection is opened only after the parameters are set, and the using
                    // blocks close it again even when the read throws.
                    conn.Open();

                    using (SqlDataReader reader =
                           cmd.ExecuteReader())
                    {
                        // At most one row is read, and a false Read means there is no match.
                        if (!reader.Read())
                            return null;

                        CommunicationAutomationExecutionInfo info =
                            new CommunicationAutomationExecutionInfo();

                        // These columns are converted without a DBNull check, so each must hold a
                        // value; Convert.ToInt64, ToDateTime, ToInt32 and ToBoolean throw
                        // InvalidCastException on DBNull.
                        info.IdCommunicationAutomationExecution =
                            Convert.ToInt64(
                                reader["IdCommunicationAutomationExecution"]);

                        info.AutomationKey =
                            reader["AutomationKey"].ToString();

                        info.ReferenceTypeKey =
                            reader["ReferenceTypeKey"].ToString();

                        info.ReferenceId =
                            reader["ReferenceId"].ToString();

                        info.LastExecutedAt =
                            Convert.ToDateTime(
                                reader["LastExecutedAt"]);

                        info.ExecutionCount =
                            Convert.ToInt32(
                                reader["ExecutionCount"]);

                        info.IsActive =
                            Convert.ToBoolean(
                                reader["IsActive"]);

                        info.CreateDate =
                            Convert.ToDateTime(
                                reader["CreateDate"]);

                        // A NULL CreateUser becomes an empty string. This pairs with Insert: a
                        // blank or whitespace CreateUser such as "  " is stored as NULL and comes
                        // back from Get as "".
                        info.CreateUser =
                            reader["CreateUser"] == DBNull.Value
                            ? string.Empty
                            : reader["CreateUser"].ToString();

                        // ModifyDate is NULL after Insert and before any UpdateExecution. In that
                        // case the property keeps whatever value the new info object started with.
                        if (reader["ModifyDate"] != DBNull.Value)
                        {
                            info.ModifyDate =
                                Convert.ToDateTime(
                                    reader["ModifyDate"]);
                        }

                        info.ModifyUser =
                            reader["ModifyUser"] == DBNull.Value
                            ? string.Empty
                            : reader["ModifyUser"].ToString();

                        // Returning inside the using blocks still disposes the reader, the command
                        // and the connection.
                        return info;
                    }
                }
            }
        }

        /// <summary>
        /// Writes a new row from info. ModifyDate and ModifyUser are not in the column list, so the
        /// table supplies whatever it gives omitted columns. IsActive is written as given rather
        /// than forced to 1, so a row inserted with IsActive false is invisible to Get.
        /// </summary>
        public void Insert(
            CommunicationAutomationExecutionInfo info,
            string connectionString)
        {
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            {
                using (SqlCommand cmd =
                       new SqlCommand(
                           @"INSERT INTO dbo.Com_CommunicationAutomationExecution
                  (
                      AutomationKey,
                      ReferenceTypeKey,
                      ReferenceId,
                      LastExecutedAt,
                      ExecutionCount,
                      IsActive,
                      CreateDate,
                      CreateUser
                  )
                  VALUES
                  (
                      @AutomationKey,
                      @ReferenceTypeKey,
                      @ReferenceId,
                      @LastExecutedAt,
                      @ExecutionCount,
                      @IsActive,
                      @CreateDate,
                      @CreateUser
                  )",
                           conn))
                {
                    cmd.Parameters.AddWithValue(
                        "@AutomationKey",
                        info.AutomationKey);

                    cmd.Parameters.AddWithValue(
                        "@ReferenceTypeKey",
                        info.ReferenceTypeKey);

                    cmd.Parameters.AddWithValue(
                        "@ReferenceId",
                        info.ReferenceId);

                    cmd.Parameters.AddWithValue(
                        "@LastExecutedAt",
                        info.LastExecutedAt);

                    cmd.Parameters.AddWithValue(
                        "@ExecutionCount",
                        info.ExecutionCount);

                    cmd.Parameters.AddWithValue(
                        "@IsActive",
                        info.IsActive);

                    cmd.Parameters.AddWithValue(
                        "@CreateDate",
                        info.CreateDate);

                    // The cast to object lets the conditional hold both DBNull.Value and a string.
                    // A null, empty or whitespace name is stored as SQL NULL.
                    cmd.Parameters.AddWithValue(
                        "@CreateUser",
                        string.IsNullOrWhiteSpace(info.CreateUser)
                        ? (object)DBNull.Value
                        : info.CreateUser);

                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Overwrites LastExecutedAt and ExecutionCount with the values passed in rather than
        /// incrementing them, so the caller supplies the new count, for example 4 after Get
        /// returned 3. The row is matched by id alone, with no IsActive check. An unknown id
        /// updates zero rows and raises no error, because the ExecuteNonQuery result is ignored.
        /// </summary>
        public void UpdateExecution(
            long id,
            DateTime lastExecutedAt,
            int executionCount,
            string userName,
            string connectionString)
        {
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            {
                using (SqlCommand cmd =
                       new SqlCommand(
                           @"UPDATE dbo.Com_CommunicationAutomationExecution
                  SET LastExecutedAt = @LastExecutedAt,
                      ExecutionCount = @ExecutionCount,
                      ModifyDate = @ModifyDate,
                      ModifyUser = @ModifyUser
                  WHERE IdCommunicationAutomationExecution =
                        @IdCommunicationAutomationExecution",
                           conn))
                {
                    cmd.Parameters.AddWithValue(
                        "@LastExecutedAt",
                        lastExecutedAt);

                    cmd.Parameters.AddWithValue(
                        "@ExecutionCount",
                        executionCount);

                    // ModifyDate comes from the local clock of the machine running this code
                    // through DateTime.Now. LastExecutedAt, by contrast, comes from the caller.
                    cmd.Parameters.AddWithValue(
                        "@ModifyDate",
                        DateTime.Now);

                    // A null, empty or whitespace userName is recorded as "System", so ModifyUser
                    // is never NULL after an update, unlike CreateUser after Insert.
                    cmd.Parameters.AddWithValue(
                        "@ModifyUser",
                        string.IsNullOrWhiteSpace(userName)
                        ? "System"
                        : userName);

                    cmd.Parameters.AddWithValue(
                        "@IdCommunicationAutomationExecution",
                        id);

                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
