/*
 * Maintains a person's role assignments in tbl_MoshtarekRole as one row per person and role id.
 * GetRolesByPerson returns the stored role ids. Save replaces the whole set by calling DeleteRoles
 * and then Insert once per role, each on its own connection.
 */
namespace Peltavex.DataLayer.Person
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;

    public class PersonRoleDAL
    {
        /// <summary>
        /// The query has no ORDER BY, so the order of the ids is not fixed. A person with no rows
        /// yields an empty list.
        /// </summary>
        public List<int>
            GetRolesByPerson(
            int idMoshtarek,
            string connectionString)
        {
            var list = new List<int>();

            using (var conn = new SqlConnection(connectionString))
            {
                var sql =
@"SELECT IdRole
                  FROM tbl_MoshtarekRole
                  WHERE IdMoshtarek=@IdMoshtarek";

                var cmd =
                    new SqlCommand(
                        sql,
                        conn);

                cmd.Parameters.AddWithValue(
                    "@IdMoshtarek",
                    idMoshtarek);

                conn.Open();

                var dr =
                    cmd.ExecuteReader();

                while (dr.Read())
                {
                    list.Add(
                        Convert.ToInt32(
                            dr["IdRole"]));
                }

                dr.Close();
            }

            return list;
        }

        public void DeleteRoles(
            int idMoshtarek,
            string connectionString)
        {
            using (var conn = new SqlConnection(connectionString))
            {
                var sql =
@"DELETE
                  FROM tbl_MoshtarekRole
                  WHERE IdMoshtarek=@IdMoshtarek";

                var cmd =
                    new SqlCommand(
                        sql,
                        conn);

                cmd.Parameters.AddWithValue(
                    "@IdMoshtarek",
                    idMoshtarek);

                conn.Open();

                cmd.ExecuteNonQuery();
            }
        }

        public void Insert(
            int idMoshtarek,
            int idRole,
            string connectionString)
        {
            using (var conn = new SqlConnection(connectionString))
            {
                // Every row written here gets IsActive set to 1.
                var sql =
@"INSERT INTO tbl_MoshtarekRole
                (
                    IdMoshtarek,
                    IdRole,
                    IsActive
                )
                VALUES
                (
                    @IdMoshtarek,
                    @IdRole,
                    1
                )";

                var cmd =
                    new SqlCommand(
                        sql,
                        conn);

                cmd.Parameters.AddWithValue(
                    "@IdMoshtarek",
                    idMoshtarek);

                cmd.Parameters.AddWithValue(
                    "@IdRole",
                    idRole);

                conn.Open();

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes first, then inserts each id in list order, so an empty list leaves the person
        /// with no roles. No transaction spans the calls: if an insert throws, the old roles are
        /// already gone and only the earlier ids are stored. An id listed twice is inserted twice
        /// unless the table rejects it. A null list throws only after the delete has run.
        /// </summary>
        public void Save(
            int idMoshtarek,
            List<int> roles,
            string connectionString)
        {
            DeleteRoles(
                idMoshtarek,
                connectionString);

            foreach (var item in roles)
            {
                Insert(
                    idMoshtarek,
                    item,
                    connectionString);
            }
        }
    }
}
