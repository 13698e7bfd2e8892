/*
 * Stores and reads message event definitions in the Com_CommunicationEvent table through ADO.NET.
 * Each method opens its own connection from the string it is given and disposes it before
 * returning, so the methods share no state and can be called in any order. Text values are bound
 * through SqlParameterHelper.GetValue and read back through SqlDataReaderHelper. The two
 * single-record lookups return a fully mapped CommunicationEventInfo, the two list methods return
 * a DataTable holding only four columns, and GetEventIdByKey returns the bare id. No method
 * catches exceptions, so SQL errors reach the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Peltavex.Utility.Helpers;
using Peltavex.ViewModels.Communication;

namespace Peltavex.DataLayer.Communication
{
    /// <summary>
    /// Maintains the message event definitions, each found by its numeric id or its EventKey.
    /// </summary>
    public class CommunicationEventDAL
    {
        /// <summary>
        /// No check for an existing EventKey is made here. A duplicate key fails only if the table
        /// enforces uniqueness.
        /// </summary>
        public void InsertCommunicationEvent(
            CommunicationEventInfo info,
            string connectionString)
        {
            // The using block disposes the connection even when ExecuteNonQuery throws, so a
            // failed insert never leaves a connection open.
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            {
                conn.Open();

                // The statement names no id, CreateDate, EditDate or EditUser, so those values
                // come from the table's own definition. The new id is not read back, so a caller
                // that needs it must look it up afterwards, for example with GetEventIdByKey.
                string strSql = @"
                    INSERT INTO Com_CommunicationEvent
                    (
                        EventKey,
                        EventTitle,
                        Description,
                        IsActive,
                        CreateUser
                    )
                    VALUES
                    (
                        @EventKey,
                        @EventTitle,
                        @Description,
                        @IsActive,
                        @CreateUser
                    )";

                using (SqlCommand cmd =
                       new SqlCommand(strSql, conn))
                {
                    // AddWithValue infers the SQL type from whatever .NET value the helper
                    // returns, so the parameter type follows the value and not the column.
                    cmd.Parameters.AddWithValue(
                        "@EventKey",
                        SqlParameterHelper.GetValue(info.EventKey));

                    cmd.Parameters.AddWithValue(
                        "@EventTitle",
                        SqlParameterHelper.GetValue(info.EventTitle));

                    cmd.Parameters.AddWithValue(
                        "@Description",
                        SqlParameterHelper.GetValue(info.Description));

                    // The bool is bound directly and goes to SQL Server as a bit.
                    cmd.Parameters.AddWithValue(
                        "@IsActive",
                        info.IsActive);

                    cmd.Parameters.AddWithValue(
                        "@CreateUser",
                        SqlParameterHelper.GetValue(info.CreateUser));

                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Rewrites every editable column, including the key, so a partially filled info object
        /// clears the fields it leaves out. EditDate uses the database clock.
        /// </summary>
        public void UpdateCommunicationEvent(
            CommunicationEventInfo info,
            string connectionString)
        {
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            {
                conn.Open();

                // CreateDate and CreateUser are not in the SET list, so an update keeps the
                // original creation audit.
                string strSql = @"
                UPDATE Com_CommunicationEvent
                SET
                    EventKey = @EventKey,
                    EventTitle = @EventTitle,
                    Description = @Description,
                    IsActive = @IsActive,
                    EditDate = GETDATE(),
                    EditUser = @EditUser
                WHERE
                    IdCommunicationEvent = @IdCommunicationEvent";

                // An id that matches no row updates nothing. No error is raised, because the row
                // count from ExecuteNonQuery is discarded.
                using (SqlCommand cmd =
                       new SqlCommand(strSql, conn))
                {
                    // SqlClient binds parameters by name, so the order they are added in does not
                    // have to match the order in the SQL.
                    cmd.Parameters.AddWithValue(
                        "@IdCommunicationEvent",
                        info.IdCommunicationEvent);

                    cmd.Parameters.AddWithValue(
                        "@EventKey",
                        SqlParameterHelper.GetValue(info.EventKey));

                    cmd.Parameters.AddWithValue(
                        "@EventTitle",
                        SqlParameterHelper.GetValue(info.EventTitle));

                    cmd.Parameters.AddWithValue(
                        "@Description",
                        SqlParameterHelper.GetValue(info.Description));

                    cmd.Parameters.AddWithValue(
                        "@IsActive",
                        info.IsActive);

                    cmd.Parameters.AddWithValue(
                        "@EditUser",
                        SqlParameterHelper.GetValue(info.EditUser));

                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns null when the id is not found. A NULL CreateDate comes back as
        /// DateTime.MinValue.
        /// </summary>
        public CommunicationEventInfo GetCommunicationEvent(
            int id,
            string connectionString)
        {
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            {
                conn.Open();

                // The id is the only filter, and only the first row read is mapped.
                string strSql = @"
                SELECT
                    IdCommunicationEvent,
                    EventKey,
                    EventTitle,
                    Description,
                    IsActive,
                    CreateDate,
                    CreateUser,
                    EditDate,
                    EditUser
                FROM
                    Com_CommunicationEvent
                WHERE
                    IdCommunicationEvent = @IdCommunicationEvent";

                using (SqlCommand cmd =
                       new SqlCommand(strSql, conn))
                {
                    cmd.Parameters.AddWithValue(
                        "@IdCommunicationEvent",
                        id);

                    using (SqlDataReader dr =
                           cmd.ExecuteReader())
                    {
                        // A return from inside the nested usings still disposes the reader, the
                        // command and the connection in turn.
                        if (!dr.Read())
                            return null;

                        // EditDate keeps the helper's nullable result, so a row that was never
                        // edited can have no edit date. CreateDate is always given a value.
                        return
                            new CommunicationEventInfo()
                            {
                                IdCommunicationEvent =
                                    SqlDataReaderHelper.GetInt(dr, "IdCommunicationEvent"),

                                EventKey =
                                    SqlDataReaderHelper.GetString(dr, "EventKey"),

                                EventTitle =
                                    SqlDataReaderHelper.GetString(dr, "EventTitle"),

                                Description =
                                    SqlDataReaderHelper.GetString(dr, "Description"),

                                IsActive =
                                    SqlDataReaderHelper.GetBool(dr, "IsActive"),

                                CreateDate =
                                    SqlDataReaderHelper.GetDate(dr, "CreateDate") ?? DateTime.MinValue,

                                CreateUser =
                                    SqlDataReaderHelper.GetString(dr, "CreateUser"),

                                EditDate =
                                    SqlDataReaderHelper.GetDate(dr, "EditDate"),

                                EditUser =
                                    SqlDataReaderHelper.GetString(dr, "EditUser")
                            };
                    }
                }
            }
        }

        /// <summary>
        /// If EventKey is not unique, the first row the reader returns is used and any others are
        /// ignored.
        /// </summary>
        public CommunicationEventInfo GetCommunicationEventByKey(
            string eventKey,
            string connectionString)
        {
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            {
                conn.Open();

                // Whether the key match ignores case depends on the column's collation in the
                // database, not on this code.
                string strSql = @"
                SELECT
                    IdCommunicationEvent,
                    EventKey,
                    EventTitle,
                    Description,
                    IsActive,
                    CreateDate,
                    CreateUser,
                    EditDate,
                    EditUser
                FROM
                    Com_CommunicationEvent
                WHERE
                    EventKey = @EventKey";

                using (SqlCommand cmd =
                       new SqlCommand(strSql, conn))
                {
                    // The key goes through the same helper used on insert, so it is compared in
                    // the same form it was stored in.
                    cmd.Parameters.AddWithValue(
                        "@EventKey",
                        SqlParameterHelper.GetValue(eventKey));

                    using (SqlDataReader dr =
                           cmd.ExecuteReader())
                    {
                        if (!dr.Read())
                            return null;

                        // This mapping repeats the one in GetCommunicationEvent. A column added to
                        // one query and mapping must also be added to the other, or the two
                        // lookups will return different data.
                        return
                            new CommunicationEventInfo()
                            {
                                IdCommunicationEvent =
                                    SqlDataReaderHelper.GetInt(dr, "IdCommunicationEvent"),

                                EventKey =
                                    SqlDataReaderHelper.GetString(dr, "EventKey"),

                                EventTitle =
                                    SqlDataReaderHelper.GetString(dr, "EventTitle"),

                                Description =
                                    SqlDataReaderHelper.GetString(dr, "Description"),

                                IsActive =
                                    SqlDataReaderHelper.GetBool(dr, "IsActive"),

                                CreateDate =
                                    SqlDataReaderHelper.GetDate(dr, "CreateDate") ?? DateTime.MinValue,

                                CreateUser =
                                    SqlDataReaderHelper.GetString(dr, "CreateUser"),

                                EditDate =
                                    SqlDataReaderHelper.GetDate(dr, "EditDate"),

                                EditUser =
                                    SqlDataReaderHelper.GetString(dr, "EditUser")
                            };
                    }
                }
            }
        }

        /// <summary>
        /// All events, including inactive ones, sorted by title, for listing and editing.
        /// </summary>
        public DataTable GetCommunicationEvents(
            string connectionString)
        {
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            {
                conn.Open();

                // Only four columns are selected, so the table has no Description or audit fields.
                // Rows with the same EventTitle come back in no guaranteed order.
                string strSql = @"
                SELECT
                    IdCommunicationEvent,
                    EventKey,
                    EventTitle,
                    IsActive
                FROM
                    Com_CommunicationEvent
                ORDER BY
                    EventTitle";

                // The adapter is given a connection that is already open, so it leaves that
                // connection open. The outer using closes it.
                using (SqlDataAdapter adapter =
                       new SqlDataAdapter(strSql, conn))
                {
                    DataTable dt = new DataTable();
                    // When no rows match, Fill still creates the columns, so callers get an empty
                    // table with its schema rather than null.
                    adapter.Fill(dt);
                    return dt;
                }
            }
        }

        /// <summary>
        /// Only active events. This is the list to offer when choosing an event to send.
        /// </summary>
        public DataTable GetEvents(
            string connectionString)
        {
            // The table is created outside the usings so it outlives the disposed connection and
            // can be returned.
            DataTable dt =
                new DataTable();

            string strSql = @"
                SELECT
                    IdCommunicationEvent,
                    EventKey,
                    EventTitle,
                    IsActive
                FROM dbo.Com_CommunicationEvent
                WHERE IsActive = 1
                ORDER BY EventTitle";

            // The connection is never opened here. Fill opens it, and closes it again when it
            // finishes.
            using (SqlConnection conn =
                new SqlConnection(connectionString))
            using (SqlCommand cmd =
                new SqlCommand(strSql, conn))
            using (SqlDataAdapter adp =
                new SqlDataAdapter(cmd))
            {
                adp.Fill(dt);
            }

            return dt;
        }

        /// <summary>
        /// Returns 0 when the key is not found, so 0 must never be used as a real event id.
        /// </summary>
        public int GetEventIdByKey(string eventKey, string connectionString)
        {
            // TOP 1 has no ORDER BY, so when a key is duplicated, which of the matching ids comes
            // back is not defined.
            string strSql = @"
        SELECT TOP 1
            IdCommunicationEvent
        FROM dbo.Com_CommunicationEvent
        WHERE EventKey = @EventKey";

            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = new SqlCommand(strSql, conn))
            {
                // Parameters do not need an open connection, so adding this one before Open is
                // fine.
                cmd.Parameters.AddWithValue("@EventKey", SqlParameterHelper.GetValue(eventKey));

                conn.Open();

                // ExecuteScalar reads only the first column of the first row and ignores
                // everything else.
                var result = cmd.ExecuteScalar();

                // null means no row matched and DBNull means the column held NULL; both become 0.
                // For example, an absent key returns null, and the method returns 0.
                if (result == null || result == DBNull.Value)
                {
                    return 0;
                }

                // The boxed column value is converted rather than cast, so this line does not
                // depend on the exact integer type the column uses.
                return Convert.ToInt32(result);
            }
        }


    }
}
