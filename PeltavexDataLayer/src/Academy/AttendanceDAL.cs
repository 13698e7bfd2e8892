/*
 * Reads and writes attendance for one class session. GetStudentsBySession builds the roster from
 * active enrollments in the session's class, joined to person rows and to any active attendance
 * row for that session. Students with no attendance row still appear, with IdAttendance 0 and
 * status 1. SaveAttendances writes a batch on one connection and transaction, and passes each item
 * to SaveAttendance. SaveAttendance inserts when IdAttendance is zero or negative and updates
 * otherwise, writing new identities back onto the items.
 */
using Peltavex.ViewModels.Academy;
using Peltavex.ViewModels.Academy.Enums;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Peltavex.DataLayer.Academy
{
    public class AttendanceDAL
    {
        /// <summary>
        /// Returns one row per active enrollment in the session's class, sorted by person name,
        /// whether or not attendance was recorded. An unknown session id yields an empty list.
        /// </summary>
        public List<AttendanceStudentVM> GetStudentsBySession(int idSession, string connectionString)
        {
            List<AttendanceStudentVM> list =  new();

            // The LEFT JOIN keeps students who have no active attendance row, and ISNULL fills
            // their columns. For example, an enrolled student not yet marked comes back with
            // IdAttendance 0 and AttendanceStatus 1, and SaveAttendance later treats that 0 as an
            // insert.
            string sql = @"
                SELECT
                    ISNULL(A.IdAttendance, 0) AS IdAttendance,

                    S.IdSession,

                    E.IdEnrollment,

                    E.IdPerson,

                    P.NameMoshtarek AS PersonName,

                    ISNULL(P.Mobile, '') AS Mobile,

                    ISNULL(A.AttendanceStatus, 1)
                        AS AttendanceStatus,

                    ISNULL(A.Description, '')
                        AS Description

                FROM dbo.tbl_ClassSession AS S

                INNER JOIN dbo.Edu_Enrollment AS E
                    ON E.IdClass = S.IdClass
                    AND E.IsActive = 1

                INNER JOIN dbo.tbl_Moshtarek AS P
                    ON P.IdMoshtarek = E.IdPerson

                LEFT JOIN dbo.Edu_Attendance AS A
                    ON A.IdSession = S.IdSession
                    AND A.IdEnrollment = E.IdEnrollment
                    AND A.IsActive = 1

                WHERE S.IdSession = @IdSession

                ORDER BY P.NameMoshtarek;";

            using SqlConnection con =  new(connectionString);

            using SqlCommand cmd =  new(sql, con);

            cmd.Parameters.Add(
                "@IdSession",
                SqlDbType.Int).Value = idSession;

            con.Open();

            using SqlDataReader dr = cmd.ExecuteReader();

            while (dr.Read())
            {
                // Mobile and Description cannot be DBNull here because of ISNULL. A NULL name
                // becomes an empty string through Convert.ToString. The status byte is cast
                // straight to the enum, so a stored value with no matching member is kept as a
                // number rather than rejected.
                AttendanceStudentVM item =  new()
                {
                    IdAttendance =Convert.ToInt64(dr["IdAttendance"]),

                    IdSession =Convert.ToInt32(dr["IdSession"]),

                    IdEnrollment =Convert.ToInt64(dr["IdEnrollment"]),

                    IdPerson =Convert.ToInt32(dr["IdPerson"]),

                    PersonName =Convert.ToString(dr["PersonName"]),

                    Mobile =Convert.ToString(dr["Mobile"]),

                    AttendanceStatus =(AttendanceStatusType)Convert.ToByte(dr["AttendanceStatus"]),

                    Description =Convert.ToString(dr["Description"])
                };

                list.Add(item);
            }

            return list;
        }

        /// <summary>
        /// A null or empty list returns before any connection is opened.
        /// </summary>
        public void SaveAttendances(List<AttendanceInfo> items, string connectionString)
        {
            if (items == null ||
                items.Count == 0)
                return;

            using SqlConnection con =
                new(connectionString);

            con.Open();

            using SqlTransaction transaction =
                con.BeginTransaction();

            // A failure on any item rolls back every item written so far in this call, so the
            // batch is saved whole or not at all. The bare throw passes the original exception and
            // stack trace to the caller.
            try
            {
                foreach (AttendanceInfo item in items)
                {
                    SaveAttendance(
                        item,
                        con,
                        transaction);
                }

                transaction.Commit();
            }
            catch
            {
                transaction.Rollback();

                throw;
            }
        }

        /// <summary>
        /// Runs on the caller's connection and transaction, so it must be called inside
        /// SaveAttendances' open transaction.
        /// </summary>
        private void SaveAttendance(AttendanceInfo item, SqlConnection con, SqlTransaction transaction)
        {
            if (item.IdAttendance <= 0)
            {
                // SCOPE_IDENTITY returns the identity created by this INSERT in this batch. It is
                // cast to BIGINT so that ExecuteScalar's result converts to Int64.
                string insertQuery = @"INSERT INTO Edu_Attendance
              (
                  IdSession,
                  IdEnrollment,
                  AttendanceStatus,
                  Description,
                  IsActive,
                  UserNew,
                  DateNew
              )
              VALUES
              (
                  @IdSession,
                  @IdEnrollment,
                  @AttendanceStatus,
                  @Description,
                  1,
                  @UserNew,
                  GETDATE()
              );

              SELECT CAST(SCOPE_IDENTITY() AS BIGINT);";

                using SqlCommand cmd =
                    new(insertQuery, con, transaction);

                cmd.Parameters.Add(
                    "@IdSession",
                    SqlDbType.Int).Value
                    = item.IdSession;

                cmd.Parameters.Add(
                    "@IdEnrollment",
                    SqlDbType.BigInt).Value
                    = item.IdEnrollment;

                cmd.Parameters.Add(
                    "@AttendanceStatus",
                    SqlDbType.TinyInt).Value
                    = Convert.ToByte(item.AttendanceStatus);

                // Null or whitespace-only descriptions are stored as NULL, and other text is
                // trimmed. GetStudentsBySession reads NULL back as an empty string.
                cmd.Parameters.Add(
                    "@Description",
                    SqlDbType.NVarChar,
                    500).Value
                    = string.IsNullOrWhiteSpace(item.Description) ? DBNull.Value : item.Description.Trim();

                // A null UserNew is stored as an empty string, whereas the update path stores a
                // blank UserEdit as NULL.
                cmd.Parameters.Add(
                    "@UserNew",
                    SqlDbType.NVarChar,
                    50).Value
                    = item.UserNew ?? "";

                // Writing the new id back means a second save of the same object takes the update
                // branch instead of inserting another row.
                item.IdAttendance =
                    Convert.ToInt64(
                        cmd.ExecuteScalar());
            }
            else
            {
                // Only status, description, active flag and edit audit fields change; IdSession
                // and IdEnrollment stay as stored. Setting IsActive to 1 reactivates a row that
                // was inactive. An id that matches no row updates nothing and raises no error.
                string updateQuery = @"UPDATE Edu_Attendance

              SET
                  AttendanceStatus =  @AttendanceStatus,
                  Description = @Description,
                  IsActive = 1,
                  UserEdit =  @UserEdit,
                  DateEdit =  GETDATE()
                  WHERE IdAttendance =  @IdAttendance";

                using SqlCommand cmd =
                    new(updateQuery, con, transaction);

                cmd.Parameters.Add(
                    "@AttendanceStatus",
                    SqlDbType.TinyInt).Value
                    = Convert.ToByte(item.AttendanceStatus);

                cmd.Parameters.Add(
                    "@Description",
                    SqlDbType.NVarChar,
                    500).Value
                    = string.IsNullOrWhiteSpace(item.Description) ? DBNull.Value : item.Description.Trim();

                // A blank or whitespace-only editor name is stored as NULL; other names are
                // trimmed.
                cmd.Parameters.Add(
                    "@UserEdit",
                    SqlDbType.NVarChar,
                    50).Value =
                    string.IsNullOrWhiteSpace(
                        item.UserEdit) ? DBNull.Value :
                        item.UserEdit.Trim();

                cmd.Parameters.Add(
                    "@IdAttendance",
                    SqlDbType.BigInt).Value
                    = item.IdAttendance;

                cmd.ExecuteNonQuery();
            }
        }
    }
}
