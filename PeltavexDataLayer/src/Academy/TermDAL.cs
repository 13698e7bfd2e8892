/*
 * Reads and writes rows of tbl_Term over ADO.NET, plus one count against tbl_Class, with each
 * method opening its own connection from the supplied connection string and disposing it before
 * returning. The IsActive flag is the shared state the methods work through: SetActiveTerm clears
 * it on every row, SetCurrentTerm sets it on one row, and the lookups read it back, so clearing
 * and then setting leaves exactly one active term. Results come back as DataTables for dropdowns
 * and grids, as ints, or as bools from COUNT(*) checks.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Peltavex.DataLayer.Academy
{
    public class TermDAL
    {
        // ======== GET ACTIVE TERM (Dropdown) ========
        public DataTable GetActiveTerms(string connectionString)
        {
            // The using block disposes the connection when the method returns, and that includes
            // returning a filled DataTable that no longer needs it.
            using (SqlConnection cn = new SqlConnection(connectionString))
            {
                // Fetch all terms marked as Active (IsActive = 1)
                string sql = @"SELECT
                IdTerm,
                TermName
              FROM tbl_Term
              WHERE IsActive = 1
              ORDER BY TermName";

                // Fill opens the closed connection itself and closes it afterwards, which is why
                // no cn.Open() call appears here.
                SqlDataAdapter da = new SqlDataAdapter(sql, cn);
                DataTable dt = new DataTable();
                da.Fill(dt);
                return dt;
            }
        }

        /// <summary>
        /// Returns 0 when no term is active; with several active rows the query has no ORDER BY, so
        /// the server decides which IdTerm comes back.
        /// </summary>
        public int GetActiveTermId(string connectionString)
        {
            using (SqlConnection cn = new SqlConnection(connectionString))
            {
                // Fetch the first term marked as Active (IsActive = 1)
                string sql = @"SELECT TOP 1 IdTerm
              FROM tbl_Term
              WHERE IsActive = 1";

                SqlCommand cmd = new SqlCommand(sql, cn);
                cn.Open();

                object result = cmd.ExecuteScalar();

                // ExecuteScalar returns null when the query yields no rows, and that case maps to
                // 0.
                if (result == null)
                    return 0;

                return Convert.ToInt32(result);
            }
        }

        // ======== DUPLICATE CHECK ========
        public bool CheckDuplicateTerm(string termName, int idTerm, string connectionString)
        {
            using (SqlConnection cn = new SqlConnection(connectionString))
            {
                // Leaving out the row's own id lets an edit keep its unchanged name, while an id
                // that matches no row compares the name against every term. For example, renaming
                // term 5 to its current name excludes row 5, the count is 0 and the result is
                // false.
                string sql = @"SELECT COUNT(*)
              FROM tbl_Term
              WHERE TermName = @TermName
              AND IdTerm <> @IdTerm";

                SqlCommand cmd = new SqlCommand(sql, cn);
                cmd.Parameters.AddWithValue("@TermName", termName);
                cmd.Parameters.AddWithValue("@IdTerm", idTerm);

                cn.Open();
                // COUNT(*) always yields a row, so ExecuteScalar is never null here and the
                // conversion cannot meet an empty result.
                int count = Convert.ToInt32(cmd.ExecuteScalar());

                return count > 0;
            }
        }

        // ======== GRID ========
        public DataTable GetTerms(string connectionString)
        {
            using (SqlConnection cn = new SqlConnection(connectionString))
            {
                string sql = @"SELECT
                IdTerm,
                TermName,
                StartDate,
                EndDate,
                IsActive,
                Description
              FROM tbl_Term
              ORDER BY IdTerm DESC";

                SqlDataAdapter da = new SqlDataAdapter(sql, cn);
                DataTable dt = new DataTable();
                da.Fill(dt);
                return dt;
            }
        }

        // ======== INSERT ========
        public void InsertTerm(
            string termName,
            string startDate,
            string endDate,
            bool isActive,
            string description,
            string userName,
            string connectionString)
        {
            // Inserts a new term and stamps it with the user and the current time; the name is not
            // checked here, so CheckDuplicateTerm is the separate check against repeated names.
            using (SqlConnection cn = new SqlConnection(connectionString))
            {
                string sql = @"INSERT INTO tbl_Term
            (
                TermName,
                StartDate,
                EndDate,
                IsActive,
                Description,
                UserNew,
                DateNew
            )
            VALUES
            (
                @TermName,
                @StartDate,
                @EndDate,
                @IsActive,
                @Description,
                @UserNew,
                @DateNew
            )";

                SqlCommand cmd = new SqlCommand(sql, cn);

                cmd.Parameters.AddWithValue("@TermName", termName);
                // Start and end dates are sent as strings, so the server converts them to the
                // column type and a badly formatted date fails at ExecuteNonQuery.
                cmd.Parameters.AddWithValue("@StartDate", startDate);
                cmd.Parameters.AddWithValue("@EndDate", endDate);
                cmd.Parameters.AddWithValue("@IsActive", isActive);
                cmd.Parameters.AddWithValue("@Description", description);
                cmd.Parameters.AddWithValue("@UserNew", userName);
                // DateTime.Now takes the local clock of the machine running this code, not the
                // database server's time.
                cmd.Parameters.AddWithValue("@DateNew", DateTime.Now);

                cn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        // ======== UPDATE ========
        public void UpdateTerm(
            int idTerm,
            string termName,
            string startDate,
            string endDate,
            bool isActive,
            string description,
            string userName,
            string connectionString)
        {
            using (SqlConnection cn = new SqlConnection(connectionString))
            {
                // Overwrites every editable column of the row whose id matches and records the
                // editing user and time; an unknown id updates no row and raises no error.
                string sql = @"UPDATE tbl_Term
                      SET
                        TermName = @TermName,
                        StartDate = @StartDate,
                        EndDate = @EndDate,
                        IsActive = @IsActive,
                        Description = @Description,
                        UserEdit = @UserEdit,
                        DateEdit = @DateEdit
                      WHERE IdTerm = @IdTerm";

                SqlCommand cmd = new SqlCommand(sql, cn);

                cmd.Parameters.AddWithValue("@IdTerm", idTerm);
                cmd.Parameters.AddWithValue("@TermName", termName);
                cmd.Parameters.AddWithValue("@StartDate", startDate);
                cmd.Parameters.AddWithValue("@EndDate", endDate);
                cmd.Parameters.AddWithValue("@IsActive", isActive);
                cmd.Parameters.AddWithValue("@Description", description);
                cmd.Parameters.AddWithValue("@UserEdit", userName);
                cmd.Parameters.AddWithValue("@DateEdit", DateTime.Now);

                cn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        // ======== SET CURRENT TERM ========
        public void SetCurrentTerm(int idTerm, string connectionString)
        {
            // Only the given row is set active and every other row keeps its flag, so calling
            // SetActiveTerm first is what leaves this term as the only active one.
            using (SqlConnection cn = new SqlConnection(connectionString))
            {
                // ترم جاری همیشه IsActive = 1
                string sql = @"UPDATE tbl_Term
              SET IsActive = 1
              WHERE IdTerm = @IdTerm";

                SqlCommand cmd = new SqlCommand(sql, cn);
                cmd.Parameters.AddWithValue("@IdTerm", idTerm);

                cn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        // ======== DELETE ========
        public void DeleteTerm(int idTerm, string connectionString)
        {
            using (SqlConnection cn = new SqlConnection(connectionString))
            {
                // Removes the term row without looking at tbl_Class; HasClasses supplies that
                // check when a term with classes must be kept.
                string sql = @"DELETE FROM tbl_Term
              WHERE IdTerm = @IdTerm";

                SqlCommand cmd = new SqlCommand(sql, cn);
                cmd.Parameters.AddWithValue("@IdTerm", idTerm);

                cn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        // ======== CHECK HAS CLASSES ========
        public bool HasClasses(int idTerm, string connectionString)
        {
            using (SqlConnection cn = new SqlConnection(connectionString))
            {
                // Counts the classes that point to this term; any count above zero gives true.
                string sql = @"SELECT COUNT(*)
              FROM tbl_Class
              WHERE IdTerm = @IdTerm";

                SqlCommand cmd = new SqlCommand(sql, cn);
                cmd.Parameters.AddWithValue("@IdTerm", idTerm);

                cn.Open();
                int count = Convert.ToInt32(cmd.ExecuteScalar());

                return count > 0;
            }
        }

        // ======== SET ACTIVE TERM ========
        public void SetActiveTerm(string connectionString)
        {
            using (SqlConnection cn = new SqlConnection(connectionString))
            {
                // Set all terms to inactive
                string sql = @"UPDATE tbl_Term
                  SET IsActive = 0";

                // Sets IsActive to 0 on every term row, so until SetCurrentTerm runs the
                // active-term lookups find nothing and return 0.
                SqlCommand cmd = new SqlCommand(sql, cn);

                cn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// When several terms are active, the highest id wins: with active terms 3 and 7 this
        /// returns 7, and with none active it returns 0.
        /// </summary>
        public int GetCurrentTermId(string connectionString)
        {
            using (SqlConnection cn = new SqlConnection(connectionString))
            {
                string sql = @"
                    SELECT TOP 1 IdTerm
                    FROM tbl_Term
                    WHERE IsActive = 1
                    ORDER BY IdTerm DESC";

                using (SqlCommand cmd = new SqlCommand(sql, cn))
                {
                    cn.Open();
                    object result = cmd.ExecuteScalar();

                    // Both a missing row and a NULL IdTerm map to 0, so the conversion below only
                    // ever sees a real value.
                    if (result == null || result == DBNull.Value)
                    {
                        return 0;
                    }

                    return Convert.ToInt32(result);
                }
            }
        }
    }
}
