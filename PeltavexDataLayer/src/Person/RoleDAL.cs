/*
 * Loads the active rows of tbl_Role into RoleInfo objects sorted by RoleName, opening one
 * connection per call and letting database errors propagate.
 */
namespace Peltavex.DataLayer.Person
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;

    public class RoleDAL
    {
        public List<ViewModels.Common.RoleInfo>
            GetAll(string connectionString)
        {
            var list =
                new List<ViewModels.Common.RoleInfo>();

            using (var conn = new SqlConnection(connectionString))
            {
                // Because of the IsActive = 1 filter, every returned RoleInfo has IsActive set to
                // true. A NULL RoleKey or Description becomes an empty string through ToString(),
                // while a NULL RoleName only affects sort order.
                var sql =
@"SELECT
                    IdRole,
                    RoleKey,
                    RoleName,
                    IsActive,
                    Description
                  FROM tbl_Role
                  WHERE IsActive = 1
                  ORDER BY RoleName";

                var cmd =
                    new SqlCommand(
                        sql,
                        conn);

                conn.Open();

                var dr =
                    cmd.ExecuteReader();

                while (dr.Read())
                {
                    list.Add(
                        new ViewModels.Common.RoleInfo
                        {
                            Id = Convert.ToInt32(dr["IdRole"]),
                            Key = dr["RoleKey"].ToString(),
                            Name = dr["RoleName"].ToString(),
                            IsActive = Convert.ToBoolean(dr["IsActive"]),
                            Description = dr["Description"].ToString()
                        });
                }

                dr.Close();
            }

            return list;
        }
    }
}
