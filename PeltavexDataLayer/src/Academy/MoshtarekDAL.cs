/*
 * Returns the id and name of each active person linked through an active role link to the role
 * with the given key, ordered by name.
 */
using System.Data;
using System.Data.SqlClient;


namespace Peltavex.DataLayer.Academy
{
    public class MoshtarekDAL
    {
        /// <summary>
        /// The query returns one row per matching link, so a person with two active links to the
        /// same role appears twice. An unknown roleKey yields an empty table.
        /// </summary>
        public DataTable GetPersonsByRole(string roleKey, string connectionString)
        {
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                con.Open();

                string sql = @"SELECT
                M.IdMoshtarek,
                M.NameMoshtarek
                  FROM tbl_Moshtarek M
                  INNER JOIN tbl_MoshtarekRole MR
                         ON M.IdMoshtarek = MR.IdMoshtarek
                  INNER JOIN tbl_Role R
                         ON R.IdRole = MR.IdRole
                  WHERE
                        MR.IsActive = 1
                    AND M.IsActive = 1
                    AND R.RoleKey = @RoleKey
                  ORDER BY
                M.NameMoshtarek";

                SqlDataAdapter da = new SqlDataAdapter(sql, con);
                // The role key is bound as a parameter rather than concatenated into the SQL text.
                da.SelectCommand.Parameters.AddWithValue("@RoleKey", roleKey);

                DataTable dt = new DataTable();
                da.Fill(dt);

                return dt;
            }
        }

    }
}
