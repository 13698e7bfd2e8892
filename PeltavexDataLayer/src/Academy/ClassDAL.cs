/*
 * Reads and writes tbl_Class rows. Every method opens its own connection and runs a single
 * parameterized statement. The list and detail reads LEFT JOIN tbl_Term and tbl_Moshtarek to add
 * TermName and TeacherName. CheckDuplicateClass is a separate query, so a caller must run it
 * before InsertClass or UpdateClass for the name check to apply.
 */
using Peltavex.ViewModels.Academy;
using System;
using System.Data;
using System.Data.SqlClient;

namespace Peltavex.DataLayer.Academy
{
    public class ClassDAL
    {
        /// <summary>
        /// Returns null when no class has the id. The dates are read through ToString, so their
        /// text follows the column's stored type.
        /// </summary>
        public ClassInfo GetClassInfo(int idClass, string connectionString)
        {
            ClassInfo info = null;

            using (SqlConnection con = new SqlConnection(connectionString))
            {
                string query = @"SELECT
                        StartDate,
                        EndDate,
                        TotalSessions
                      FROM tbl_Class
                      WHERE IdClass = @IdClass";

                SqlCommand cmd = new SqlCommand(query, con);

                cmd.Parameters.AddWithValue("@IdClass", idClass);

                con.Open();

                SqlDataReader dr = cmd.ExecuteReader();

                if (dr.Read())
                {
                    info = new ClassInfo();
                    info.StartDate = dr["StartDate"].ToString();
                    info.EndDate = dr["EndDate"].ToString();
                    // Convert.ToInt32 throws if TotalSessions is NULL.
                    info.TotalSessions = Convert.ToInt32(dr["TotalSessions"]);
                }
            }

            return info;
        }

        /// <summary>
        /// Returns true when another class in the same term already has this exact name. Excluding
        /// idClass lets an edit ignore its own row. For example, renaming class 7 in term 3 counts
        /// only the other classes in term 3. For a new class, pass an id not in the table, such as
        /// 0. Whether case is ignored depends on the column collation.
        /// </summary>
        public bool CheckDuplicateClass(int idTerm, string className, int idClass, string connectionString)
        {
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                string query = @"SELECT COUNT(*)
                      FROM tbl_Class
                      WHERE IdTerm = @IdTerm
                      AND ClassName = @ClassName
                      AND IdClass <> @IdClass";

                SqlCommand cmd = new SqlCommand(query, con);

                cmd.Parameters.AddWithValue("@IdTerm", idTerm);
                cmd.Parameters.AddWithValue("@ClassName", className);
                cmd.Parameters.AddWithValue("@IdClass", idClass);

                con.Open();

                int count = Convert.ToInt32(cmd.ExecuteScalar());

                return count > 0;
            }
        }

        /// <summary>
        /// The class id is not set here, and the new id is not returned to the caller.
        /// </summary>
        public void InsertClass(ClassInfo info, string connectionString)
        {
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                string query = @"INSERT INTO tbl_Class
            (
                IdTerm,
                ClassCode,
                ClassName,
                IdTeacher,
                Capacity,
                TotalSessions,
                TuitionFee,
                StartDate,
                EndDate,
                IsActive,
                Description,
                UserNew,
                DateNew
            )
            VALUES
            (
                @IdTerm,
                @ClassCode,
                @ClassName,
                @IdTeacher,
                @Capacity,
                @TotalSessions,
                @TuitionFee,
                @StartDate,
                @EndDate,
                @IsActive,
                @Description,
                @UserNew,
                @DateNew
            )";

                SqlCommand cmd = new SqlCommand(query, con);

                cmd.Parameters.AddWithValue("@IdTerm", info.IdTerm);
                cmd.Parameters.AddWithValue("@ClassCode", info.ClassCode);
                cmd.Parameters.AddWithValue("@ClassName", info.ClassName);
                // A class may be saved without a teacher, in which case NULL is stored.
                cmd.Parameters.AddWithValue("@IdTeacher", info.IdTeacher ?? (object)DBNull.Value);
                cmd.Parameters.AddWithValue("@Capacity", info.Capacity);
                cmd.Parameters.AddWithValue("@TotalSessions", info.TotalSessions);
                cmd.Parameters.AddWithValue("@TuitionFee", info.TuitionFee);
                cmd.Parameters.AddWithValue("@StartDate", info.StartDate);
                cmd.Parameters.AddWithValue("@EndDate", info.EndDate);
                cmd.Parameters.AddWithValue("@IsActive", info.IsActive);
                cmd.Parameters.AddWithValue("@Description", info.Description);
                cmd.Parameters.AddWithValue("@UserNew", info.UserNew);
                // DateNew comes from the application server's clock, not the database's GETDATE().
                cmd.Parameters.AddWithValue("@DateNew", DateTime.Now);

                con.Open();

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Overwrites every editable column from info, so fields left unset on info replace the
        /// stored values. An IdClass that matches no row changes nothing and raises no error.
        /// </summary>
        public void UpdateClass(ClassInfo info, string connectionString)
        {
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                string query = @"UPDATE tbl_Class
              SET
                IdTerm = @IdTerm,
                ClassCode = @ClassCode,
                ClassName = @ClassName,
                IdTeacher = @IdTeacher,
                Capacity = @Capacity,
                TotalSessions = @TotalSessions,
                TuitionFee = @TuitionFee,
                StartDate = @StartDate,
                EndDate = @EndDate,
                IsActive = @IsActive,
                Description = @Description,
                UserEdit = @UserEdit,
                DateEdit = @DateEdit
              WHERE IdClass = @IdClass";

                SqlCommand cmd = new SqlCommand(query, con);

                cmd.Parameters.AddWithValue("@IdClass", info.IdClass);
                cmd.Parameters.AddWithValue("@IdTerm", info.IdTerm);
                cmd.Parameters.AddWithValue("@ClassCode", info.ClassCode);
                cmd.Parameters.AddWithValue("@ClassName", info.ClassName);
                cmd.Parameters.AddWithValue("@IdTeacher", info.IdTeacher ?? (object)DBNull.Value);
                cmd.Parameters.AddWithValue("@Capacity", info.Capacity);
                cmd.Parameters.AddWithValue("@TotalSessions", info.TotalSessions);
                cmd.Parameters.AddWithValue("@TuitionFee", info.TuitionFee);
                cmd.Parameters.AddWithValue("@StartDate", info.StartDate);
                cmd.Parameters.AddWithValue("@EndDate", info.EndDate);
                cmd.Parameters.AddWithValue("@IsActive", info.IsActive);
                cmd.Parameters.AddWithValue("@Description", info.Description);
                cmd.Parameters.AddWithValue("@UserEdit", info.UserEdit);
                // DateEdit also comes from the application server's clock.
                cmd.Parameters.AddWithValue("@DateEdit", DateTime.Now);

                con.Open();

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Removes the row outright instead of clearing IsActive. An unknown id affects nothing.
        /// </summary>
        public void DeleteClass(int idClass, string connectionString)
        {
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                string query = @"DELETE FROM tbl_Class
              WHERE IdClass = @IdClass";

                SqlCommand cmd = new SqlCommand(query, con);

                cmd.Parameters.AddWithValue("@IdClass", idClass);

                con.Open();

                cmd.ExecuteNonQuery();
            }
        }

        public DataTable GetClasses(string connectionString)
        {
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                // The LEFT JOINs keep classes whose term or teacher is missing, and TermName and
                // TeacherName are DBNull in those rows. Rows are sorted with the highest IdClass
                // first.
                string query = @"SELECT
                C.IdClass,
                C.IdTerm,
                C.ClassCode,
                C.ClassName,
                C.IdTeacher,
                T.TermName,
                M.NameMoshtarek AS TeacherName,
                C.Capacity,
                C.TotalSessions,
                C.TuitionFee,
                C.StartDate,
                C.EndDate,
                C.Description,
                C.IsActive
              FROM tbl_Class C
              LEFT JOIN tbl_Term T
                    ON C.IdTerm = T.IdTerm
              LEFT JOIN tbl_Moshtarek M
                    ON C.IdTeacher = M.IdMoshtarek
              ORDER BY C.IdClass DESC";

                SqlDataAdapter da = new SqlDataAdapter(query, con);

                DataTable dt = new DataTable();

                // Fill opens and closes the connection itself.
                da.Fill(dt);

                return dt;
            }
        }

        public ClassInfo GetClass(int idClass, string connectionString)
        {
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                // C.* returns every tbl_Class column. The code below reads only the named ones, so
                // a column renamed in the table breaks at the dr[...] lookups.
                string query = @"SELECT

            C.*,

            T.TermName,

            M.NameMoshtarek AS TeacherName

                FROM tbl_Class C

                LEFT JOIN tbl_Term T
                    ON C.IdTerm = T.IdTerm

                LEFT JOIN tbl_Moshtarek M
                    ON C.IdTeacher = M.IdMoshtarek

                WHERE

                C.IdClass=@IdClass";

                SqlCommand cmd = new SqlCommand(query, con);

                cmd.Parameters.AddWithValue("@IdClass", idClass);

                con.Open();

                SqlDataReader dr = cmd.ExecuteReader();

                // Returns null for an unknown id, and the using block still closes the connection.
                if (!dr.Read())
                    return null;

                ClassInfo info = new ClassInfo();

                info.IdClass = Convert.ToInt32(dr["IdClass"]);
                info.IdTerm = Convert.ToInt32(dr["IdTerm"]);
                info.ClassCode = dr["ClassCode"].ToString();
                info.ClassName = dr["ClassName"].ToString();
                // IdTeacher can be NULL, because inserts allow it and the list uses a LEFT JOIN.
                info.IdTeacher = dr["IdTeacher"] == DBNull.Value ? (int?)null : Convert.ToInt32(dr["IdTeacher"]);
                // A missing teacher or term gives DBNull here, and ToString turns it into an empty
                // string rather than null.
                info.TeacherName = dr["TeacherName"].ToString();
                info.TermName = dr["TermName"].ToString();
                info.Capacity = Convert.ToInt32(dr["Capacity"]);
                info.TotalSessions = Convert.ToInt32(dr["TotalSessions"]);
                info.TuitionFee = Convert.ToDecimal(dr["TuitionFee"]);
                info.StartDate = dr["StartDate"].ToString();
                info.EndDate = dr["EndDate"].ToString();
                // A NULL description also becomes an empty string.
                info.Description = dr["Description"].ToString();
                info.IsActive = Convert.ToBoolean(dr["IsActive"]);

                return info;
            }
        }
    }
}
