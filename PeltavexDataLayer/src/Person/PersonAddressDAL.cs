/*
 * Reads and changes one person's rows in tbl_MoshtarekSubAddress through ADO.NET SQL. Each method
 * opens its own SqlConnection from the passed string and disposes it on return, so calls share no
 * connection or transaction. Rows belong to a person through R_IdMoshtarek and are picked out
 * singly by IdSubMoshtarek, and an IsPrimary bit marks addresses.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Peltavex.ViewModels.Person;

namespace Peltavex.DataLayer.Person
{
    public class PersonAddressDAL
    {
        /// <summary>
        /// Returns the person's addresses in ascending IdSubMoshtarek order, or an empty list when
        /// no row matches.
        /// </summary>
        public List<PersonAddressInfo> GetAddresses(int personId, string connectionString)
        {
            List<PersonAddressInfo> list = new List<PersonAddressInfo>();
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                string sql = @"SELECT
            IdSubMoshtarek,
            AddressSend,
            IsPrimary
          FROM tbl_MoshtarekSubAddress
          WHERE R_IdMoshtarek=@PersonId
          ORDER BY IdSubMoshtarek";
                SqlCommand cmd = new SqlCommand(sql, conn);
                // Values are passed as parameters rather than spliced into the SQL text.
                cmd.Parameters.AddWithValue("@PersonId", personId);
                conn.Open();
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    list.Add(new PersonAddressInfo
                    {
                        Id = Convert.ToInt32(dr["IdSubMoshtarek"]),
                        Address = dr["AddressSend"].ToString(),
                        IsPrimary = Convert.ToBoolean(dr["IsPrimary"])
                    });
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// Adds a row and returns nothing, so the caller does not learn the new IdSubMoshtarek.
        /// Calling ClearPrimary first and then inserting with IsPrimary true leaves the new row as
        /// the person's only primary address; the two calls commit separately.
        /// </summary>
        public void Insert(int personId, PersonAddressInfo info, string connectionString)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                string sql = @"INSERT INTO tbl_MoshtarekSubAddress
        (
            R_IdMoshtarek,
            AddressSend,
            IsPrimary
        )
        VALUES
        (
            @PersonId,
            @Address,
            @IsPrimary
        )";
                SqlCommand cmd = new SqlCommand(sql, conn);
                cmd.Parameters.AddWithValue("@PersonId", personId);
                cmd.Parameters.AddWithValue("@Address", info.Address);
                cmd.Parameters.AddWithValue("@IsPrimary", info.IsPrimary);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Matches on the row id only, not the person; an unknown id updates zero rows without
        /// error.
        /// </summary>
        public void Update(int id, PersonAddressInfo info, string connectionString)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                string sql = @"UPDATE tbl_MoshtarekSubAddress
          SET
              AddressSend=@Address,
              IsPrimary=@IsPrimary
          WHERE IdSubMoshtarek=@Id";
                SqlCommand cmd = new SqlCommand(sql, conn);
                cmd.Parameters.AddWithValue("@Id", id);
                cmd.Parameters.AddWithValue("@Address", info.Address);
                cmd.Parameters.AddWithValue("@IsPrimary", info.IsPrimary);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Removes one row by id; an unknown id deletes nothing and raises no error.
        /// </summary>
        public void Delete(int id, string connectionString)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                string sql = @"DELETE
          FROM tbl_MoshtarekSubAddress
          WHERE IdSubMoshtarek=@Id";
                SqlCommand cmd = new SqlCommand(sql, conn);
                cmd.Parameters.AddWithValue("@Id", id);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Sets IsPrimary to 0 on every row of the person; a person with no addresses is a no-op.
        /// </summary>
        public void ClearPrimary(int personId, string connectionString)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                string sql = @"UPDATE tbl_MoshtarekSubAddress
          SET IsPrimary=0
          WHERE R_IdMoshtarek=@PersonId";
                SqlCommand cmd = new SqlCommand(sql, conn);
                cmd.Parameters.AddWithValue("@PersonId", personId);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }
    }
}
