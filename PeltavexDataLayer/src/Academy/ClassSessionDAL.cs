/*
 * Checks whether a class has any rows in tbl_ClassSession, lists its active sessions with computed
 * status and title columns, and sets one session's SessionStatus to 2. The value 2 written by
 * MarkSessionAsHeld is the value GetClassSessions maps to its first label. After that call, the
 * session's StatusTitle and SessionTitle change on the next listing.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Peltavex.DataLayer.Academy
{
    public class ClassSessionDAL
    {
        /// <summary>
        /// بررسی وجود جلسات کلاس
        /// </summary>
        public bool CheckSessionExists(
            int idClass,
            string connectionString)
        {
            // Counts all rows for the class, inactive ones included, while GetClassSessions lists
            // only active rows, so this can return true when that list is empty.
            string sql = @"SELECT COUNT(*)
          FROM tbl_ClassSession
          WHERE IdClass = @IdClass";

            using (SqlConnection conn =
                new SqlConnection(connectionString))
            {
                SqlCommand cmd =
                    new SqlCommand(sql, conn);

                cmd.Parameters.AddWithValue(
                    "@IdClass",
                    idClass);

                conn.Open();

                int count =
                    Convert.ToInt32(
                        cmd.ExecuteScalar());

                return count > 0;
            }
        }

        //لیست جلسات کلاس
        public DataTable GetClassSessions(
            int idClass,
            string connectionString)
        {
            // StatusTitle gives any status other than 2 or 3, NULL included, the ELSE label.
            // SessionTitle joins the number, the date and a status suffix. Session 4 with status 3
            // gives "4 - ", then its SessionDate, then the status-3 suffix, while status 1 adds
            // nothing after the date. The + concatenation needs SessionDate to be text, and under
            // default settings a NULL SessionDate makes the whole title NULL.
            const string sql = @"SELECT
                        IdSession,
                        SessionNo,
                        SessionDate,
                        DayOfWeek,
                        StartTime,
                        EndTime,
                        SessionStatus,

                        CASE SessionStatus
                            WHEN 2 THEN N'برگزارشده'
                            WHEN 3 THEN N'لغوشده'
                            ELSE N'برنامه‌ریزی‌شده'
                        END AS StatusTitle,

                        CAST(SessionNo AS NVARCHAR(10))
                        + N' - '
                        + SessionDate
                        + CASE
                            WHEN SessionStatus = 2
                                THEN N' - برگزارشده'
                            WHEN SessionStatus = 3
                                THEN N' - لغوشده'
                            ELSE N''
                          END AS SessionTitle

                    FROM tbl_ClassSession

                    WHERE
                        IdClass = @IdClass
                        AND IsActive = 1

                    ORDER BY
                        SessionNo";

            using (SqlConnection conn =
                new SqlConnection(connectionString))
            {
                SqlDataAdapter da =
                    new SqlDataAdapter(sql, conn);

                // The parameter is typed as Int explicitly rather than inferred, and Fill opens
                // and closes the connection itself.
                da.SelectCommand.Parameters.Add(
                    "@IdClass",
                    SqlDbType.Int).Value = idClass;

                DataTable dt =
                    new DataTable();

                da.Fill(dt);

                return dt;
            }
        }

        // ثبت حضور استاد
        public void MarkSessionAsHeld(
        int idSession,
        string userName,
        string connectionString)
        {
            using (SqlConnection conn =
                new SqlConnection(connectionString))

            using (SqlCommand cmd =
                new SqlCommand(
                    @"UPDATE tbl_ClassSession

          SET
              SessionStatus = 2,
              UserEdit = @UserEdit,
              DateEdit = GETDATE()

          WHERE
              IdSession = @IdSession",
                    conn))

            {
                // Nothing checks that the session exists or what its status is. A missing id
                // updates no row and raises no error, and a session with status 3 is overwritten
                // to 2.
                cmd.Parameters.Add(
                    "@IdSession",
                    SqlDbType.Int).Value = idSession;

                // A null userName is replaced, so the NVarChar(50) parameter always has a value.
                cmd.Parameters.Add(
                    "@UserEdit",
                    SqlDbType.NVarChar,50).Value =
                    userName ?? "";

                conn.Open();

                cmd.ExecuteNonQuery();
            }
        }
    }
}
