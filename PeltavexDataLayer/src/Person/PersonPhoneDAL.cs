/*
 * Reads and writes a person's phone numbers in tbl_MoshtarekSubTel, mapping TelMoshtarek to
 * Number, SubName to Description and IdSubMoshtarek to Id. Rows belong to a person through
 * R_IdMoshtarek, while Update and Delete address a single row by its own id. Insert and Update
 * write IsPrimary as given and leave the person's other rows untouched. ClearPrimary is the call
 * that resets the flag on all of them. Each method opens its own connection.
 */
namespace Peltavex.DataLayer.Person
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;

    public class PersonPhoneDAL
    {
        /// <summary>
        /// Returns the phones in ascending IdSubMoshtarek order; an unknown person id yields an
        /// empty list.
        /// </summary>
        public List<ViewModels.Person.PersonPhoneInfo>
            GetPhones(int personId, string connectionString)
        {
            var list = new List<ViewModels.Person.PersonPhoneInfo>();

            using (var conn = new SqlConnection(connectionString))
            {
                var sql = @"SELECT
                    IdSubMoshtarek,
                    PhoneType,
                    SubName,
                    TelMoshtarek,
                    IsPrimary
                      FROM tbl_MoshtarekSubTel
                      WHERE R_IdMoshtarek=@PersonId
                      ORDER BY IdSubMoshtarek";

                var cmd = new SqlCommand(sql, conn);

                cmd.Parameters.AddWithValue(
                    "@PersonId",
                    personId);

                conn.Open();

                var dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    // A NULL PhoneType falls back to Mobile, and any other integer is cast to the
                    // enum as is, even one with no named member. TelMoshtarek and SubName become
                    // "" when NULL, while a NULL IsPrimary would make Convert.ToBoolean throw.
                    list.Add(new ViewModels.Person.PersonPhoneInfo
                    {
                        Id =
                            Convert.ToInt32(
                                dr["IdSubMoshtarek"]),

                        PhoneType =
                            (ViewModels.Common.Enums.PhoneType)(dr["PhoneType"] == DBNull.Value ?
                            (int)ViewModels.Common.Enums.PhoneType.Mobile
                            :
                            Convert.ToInt32(dr["PhoneType"])),

                        Number =
                            dr["TelMoshtarek"].ToString(),

                        Description =
                            dr["SubName"].ToString(),

                        IsPrimary =
                            Convert.ToBoolean(
                                dr["IsPrimary"])
                    });
                }

                dr.Close();
            }

            return list;
        }

        public void Insert(
            int personId,
            ViewModels.Person.PersonPhoneInfo info,
            string connectionString)
        {
            using (var conn = new SqlConnection(connectionString))
            {
                var sql = @"INSERT INTO tbl_MoshtarekSubTel
                        (
                            R_IdMoshtarek,
                            PhoneType,
                            SubName,
                            TelMoshtarek,
                            IsPrimary
                        )
                        VALUES
                        (
                            @PersonId,
                            @PhoneType,
                            @SubName,
                            @TelMoshtarek,
                            @IsPrimary
                        )";

                var cmd = new SqlCommand(sql, conn);

                cmd.Parameters.AddWithValue("@PersonId", personId);
                // A null Description or Number is stored as NULL, not as an empty string.
                // GetPhones reads it back as "".
                cmd.Parameters.AddWithValue("@SubName", (object)info.Description ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@TelMoshtarek", (object)info.Number ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@IsPrimary", info.IsPrimary);

                // PhoneType is stored as the enum's integer value, which GetPhones casts back.
                cmd.Parameters.AddWithValue(
                    "@PhoneType",
                    (int)info.PhoneType);

                conn.Open();

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes by row id alone. An id that matches nothing affects no rows and raises no error.
        /// </summary>
        public void Delete(
            int id,
            string connectionString)
        {
            using (var conn = new SqlConnection(connectionString))
            {
                var sql = @"DELETE
                  FROM tbl_MoshtarekSubTel
                  WHERE IdSubMoshtarek = @Id";

                var cmd = new SqlCommand(sql, conn);

                cmd.Parameters.AddWithValue("@Id", id);

                conn.Open();

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Rewrites every editable column of one row, so a field left null in info clears the
        /// stored value to NULL. The row keeps its owner, because R_IdMoshtarek is not in the SET
        /// list.
        /// </summary>
        public void Update(
            int id,
            ViewModels.Person.PersonPhoneInfo info,
            string connectionString)
        {
            using (var conn = new SqlConnection(connectionString))
            {
                var sql = @"UPDATE tbl_MoshtarekSubTel
                    SET
                        PhoneType = @PhoneType,
                        SubName = @SubName,
                        TelMoshtarek = @TelMoshtarek,
                        IsPrimary = @IsPrimary
                    WHERE IdSubMoshtarek = @Id";

                var cmd = new SqlCommand(sql, conn);

                cmd.Parameters.AddWithValue("@Id", id);
                cmd.Parameters.AddWithValue("@SubName", (object)info.Description ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@TelMoshtarek", (object)info.Number ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@IsPrimary", info.IsPrimary);

                cmd.Parameters.AddWithValue(
                    "@PhoneType",
                    (int)info.PhoneType);

                conn.Open();

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Sets IsPrimary to 0 on every phone of the person. Running it before an Insert or Update
        /// that marks one row primary leaves a single primary row, but the two calls use separate
        /// connections and no transaction.
        /// </summary>
        public void ClearPrimary(
            int personId,
            string connectionString)
        {
            using (var conn = new SqlConnection(connectionString))
            {
                var cmd = new SqlCommand(
                @"UPDATE tbl_MoshtarekSubTel
              SET IsPrimary = 0
              WHERE R_IdMoshtarek = @PersonId",
                 conn);

                cmd.Parameters.AddWithValue(
                    "@PersonId",
                    personId);

                conn.Open();

                cmd.ExecuteNonQuery();
            }
        }
    }
}
