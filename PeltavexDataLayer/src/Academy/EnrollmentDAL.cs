/*
 * Reads and writes enrollment rows in Edu_Enrollment, and reads the active financial items
 * attached to an enrollment. InsertEnrollment, UpdateEnrollment and DeleteEnrollment run on a
 * connection and transaction the caller supplies and has already opened, so several writes can
 * commit or roll back together. GetEnrollments, GetEnrollment and CheckDuplicateEnrollment open
 * their own connection from a connection string passed in. GetFinancialItems opens one from
 * Common.DbConfig.ConnectionString. CheckDuplicateEnrollment takes the id of the row being saved,
 * so the same check serves inserts and updates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Peltavex.ViewModels.Academy;

namespace Peltavex.DataLayer.Academy
{
    public class EnrollmentDAL
    {
        /// <summary>
        /// Inserts one enrollment inside the caller's transaction and returns its new identity
        /// value. SCOPE_IDENTITY reports only the id generated in this batch's scope, so identity
        /// values created by triggers on other tables are not returned. The cast to BIGINT gives
        /// Convert.ToInt64 a plain number.
        /// </summary>
        public long InsertEnrollment(EnrollmentInfo info, SqlConnection connection, SqlTransaction transaction)
        {
            string sql = @"
                INSERT INTO Edu_Enrollment
                (
                    IdClass,
                    IdPerson,
                    RegisterDate,
                    BaseAmount,
                    FinalAmount,
                    Description,
                    IsActive,
                    UserNew,
                    DateNew,
                    UserEdit,
                    DateEdit
                )
                VALUES
                (
                    @IdClass,
                    @IdPerson,
                    @RegisterDate,
                    @BaseAmount,
                    @FinalAmount,
                    @Description,
                    @IsActive,
                    @UserNew,
                    @DateNew,
                    @UserEdit,
                    @DateEdit
                );

                SELECT CAST(SCOPE_IDENTITY() AS BIGINT);";

            using (var cmd = new SqlCommand(sql, connection, transaction))
            {
                cmd.Parameters.Add("@IdClass", SqlDbType.Int).Value = info.IdClass;

                cmd.Parameters.Add("@IdPerson", SqlDbType.Int).Value = info.IdPerson;

                // RegisterDate is sent as a varchar(10) string, not a date type. Casting to object
                // before ?? lets a null string become DBNull, so the column is stored as NULL.
                cmd.Parameters.Add(
                    "@RegisterDate",
                    SqlDbType.VarChar,
                    10).Value =
                    (object)info.RegisterDate ?? DBNull.Value;

                // Precision and scale are set explicitly, so the parameter is declared as
                // decimal(18,2) rather than inferred from each value.
                var baseAmount = cmd.Parameters.Add(
                    "@BaseAmount",
                    SqlDbType.Decimal);
                baseAmount.Precision = 18;
                baseAmount.Scale = 2;
                baseAmount.Value = info.BaseAmount;

                var finalAmount = cmd.Parameters.Add(
                    "@FinalAmount",
                    SqlDbType.Decimal);
                finalAmount.Precision = 18;
                finalAmount.Scale = 2;
                finalAmount.Value = info.FinalAmount;

                cmd.Parameters.Add(
                    "@Description",
                    SqlDbType.VarChar,
                    500).Value =
                    (object)info.Description ?? DBNull.Value;

                // A true IsActive is sent as bit 1 and false as 0.
                cmd.Parameters.Add(
                    "@IsActive",
                    SqlDbType.Bit)
                    .Value = info.IsActive;

                cmd.Parameters.Add(
                    "@UserNew",
                    SqlDbType.VarChar,
                    50).Value =
                    (object)info.UserNew ?? DBNull.Value;

                // If DateNew holds no value, boxing it gives a null reference, so ?? substitutes
                // DBNull and the column gets NULL.
                cmd.Parameters.Add(
                    "@DateNew",
                    SqlDbType.DateTime).Value =
                    (object)info.DateNew ?? DBNull.Value;

                cmd.Parameters.Add(
                    "@UserEdit",
                    SqlDbType.VarChar,
                    50).Value =
                    (object)info.UserEdit ?? DBNull.Value;

                cmd.Parameters.Add(
                    "@DateEdit",
                    SqlDbType.DateTime).Value =
                    (object)info.DateEdit ?? DBNull.Value;

                // ExecuteScalar returns the first column of the first row of the first result set.
                // The INSERT produces no result set, so that value is the identity from the
                // trailing SELECT.
                return Convert.ToInt64(cmd.ExecuteScalar());
            }
        }


        /// <summary>
        /// Overwrites every editable column of the row whose IdEnrollment matches
        /// info.IdEnrollment. UserNew and DateNew are left untouched. DateEdit is taken from the
        /// server clock through GETDATE, so info.DateEdit is not used. If no row matches, nothing
        /// changes and no error is raised, because the affected-row count is discarded.
        /// </summary>
        public void UpdateEnrollment(
    EnrollmentInfo info,
    SqlConnection connection,
    SqlTransaction transaction)
        {
            string sql = @"
                UPDATE Edu_Enrollment
                SET
                    IdClass = @IdClass,
                    IdPerson = @IdPerson,
                    RegisterDate = @RegisterDate,
                    BaseAmount = @BaseAmount,
                    FinalAmount = @FinalAmount,
                    Description = @Description,
                    IsActive = @IsActive,
                    UserEdit = @UserEdit,
                    DateEdit = GETDATE()
                WHERE
                    IdEnrollment = @IdEnrollment";

            using (var cmd = new SqlCommand(sql, connection, transaction))
            {
                cmd.Parameters.Add("@IdEnrollment", SqlDbType.BigInt).Value = info.IdEnrollment;

                cmd.Parameters.Add("@IdClass", SqlDbType.Int).Value = info.IdClass;

                cmd.Parameters.Add("@IdPerson", SqlDbType.Int).Value = info.IdPerson;

                cmd.Parameters.Add(
                    "@RegisterDate",
                    SqlDbType.VarChar,
                    10).Value =
                    (object)info.RegisterDate ?? DBNull.Value;

                var baseAmount = cmd.Parameters.Add(
                    "@BaseAmount",
                    SqlDbType.Decimal);
                baseAmount.Precision = 18;
                baseAmount.Scale = 2;
                baseAmount.Value = info.BaseAmount;

                var finalAmount = cmd.Parameters.Add(
                    "@FinalAmount",
                    SqlDbType.Decimal);
                finalAmount.Precision = 18;
                finalAmount.Scale = 2;
                finalAmount.Value = info.FinalAmount;

                cmd.Parameters.Add(
                    "@Description",
                    SqlDbType.VarChar,
                    500).Value =
                    (object)info.Description ?? DBNull.Value;

                cmd.Parameters.Add(
                    "@IsActive",
                    SqlDbType.Bit)
                    .Value = info.IsActive;

                cmd.Parameters.Add(
                    "@UserEdit",
                    SqlDbType.VarChar,
                    50).Value =
                    (object)info.UserEdit ?? DBNull.Value;

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns all enrollments with the person's name and the class name, highest IdEnrollment
        /// first. The inner joins drop any enrollment whose person or class row is missing. Fill
        /// opens the closed connection itself and closes it again afterwards.
        /// </summary>
        public DataTable GetEnrollments(string connectionString)
        {
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                string sql = @"SELECT

                E.IdEnrollment,

                E.IdClass,

                E.IdPerson,

                E.RegisterDate,

                P.NameMoshtarek AS PersonName,

                C.ClassName,

                E.BaseAmount,

                E.FinalAmount,

                E.IsActive

                FROM Edu_Enrollment E

                INNER JOIN tbl_Moshtarek P
                    ON E.IdPerson = P.IdMoshtarek

                INNER JOIN tbl_Class C
                    ON E.IdClass = C.IdClass

                ORDER BY
                E.IdEnrollment DESC";

                SqlDataAdapter da =
                    new SqlDataAdapter(sql, con);

                DataTable dt = new DataTable();

                da.Fill(dt);

                return dt;
            }
        }


        /// <summary>
        /// Loads one enrollment together with its person, class, term and teacher names. It returns
        /// null when no row matches, including when the class has no matching term row, because
        /// that join is an inner join. The teacher join is a LEFT JOIN, so a class with no matching
        /// teacher still returns a row, and TeacherName becomes an empty string.
        /// </summary>
        public EnrollmentInfo GetEnrollment(
    long idEnrollment,
    string connectionString)
        {
            using (SqlConnection con =
                new SqlConnection(connectionString))
            {
                // E.* supplies every enrollment column read below, including UserNew, DateNew,
                // UserEdit and DateEdit.
                string sql = @"SELECT

                E.*,

                P.NameMoshtarek AS PersonName,

                C.ClassName,

                T.TermName,

                M.NameMoshtarek AS TeacherName

                FROM Edu_Enrollment E

                INNER JOIN tbl_Moshtarek P

                ON E.IdPerson = P.IdMoshtarek

                INNER JOIN tbl_Class C

                ON E.IdClass = C.IdClass

                INNER JOIN tbl_Term T

                ON C.IdTerm = T.IdTerm

                LEFT JOIN tbl_Moshtarek M

                ON C.IdTeacher = M.IdMoshtarek

                WHERE

                E.IdEnrollment = @IdEnrollment";

                SqlCommand cmd =
                    new SqlCommand(sql, con);

                cmd.Parameters.AddWithValue(
                    "@IdEnrollment",
                    idEnrollment);

                con.Open();

                SqlDataReader dr =
                    cmd.ExecuteReader();

                // Returning here leaves the using block, so the connection is disposed.
                if (!dr.Read())
                    return null;

                EnrollmentInfo info =
                    new EnrollmentInfo();

                info.IdEnrollment =
                    Convert.ToInt64(
                        dr["IdEnrollment"]);

                info.IdClass =
                    Convert.ToInt32(
                        dr["IdClass"]);

                info.IdPerson =
                    Convert.ToInt32(
                        dr["IdPerson"]);

                // ToString on a DBNull value gives an empty string, so NULL text columns come back
                // as "" rather than null. A later UpdateEnrollment would then store "" where NULL
                // was before.
                info.RegisterDate =
                    dr["RegisterDate"].ToString();

                info.BaseAmount =
                    Convert.ToDecimal(
                        dr["BaseAmount"]);

                info.FinalAmount =
                    Convert.ToDecimal(
                        dr["FinalAmount"]);

                info.Description =
                    dr["Description"].ToString();

                info.IsActive =
                    Convert.ToBoolean(
                        dr["IsActive"]);

                info.UserNew =
                    dr["UserNew"].ToString();

                info.UserEdit =
                    dr["UserEdit"].ToString();

                info.PersonName =
                    dr["PersonName"].ToString();

                info.ClassName =
                    dr["ClassName"].ToString();

                info.TermName =
                    dr["TermName"].ToString();

                info.TeacherName =
                    dr["TeacherName"].ToString();

                // DateNew and DateEdit are assigned only when the column is not NULL, so otherwise
                // they keep the value EnrollmentInfo gives them on construction.
                if (dr["DateNew"] != DBNull.Value)
                    info.DateNew =
                        Convert.ToDateTime(
                            dr["DateNew"]);

                if (dr["DateEdit"] != DBNull.Value)
                    info.DateEdit =
                        Convert.ToDateTime(
                            dr["DateEdit"]);

                return info;
            }
        }

        /// <summary>
        /// Deletes the enrollment row with this id inside the caller's transaction. A missing id
        /// affects no rows and raises no error.
        /// </summary>
        public void DeleteEnrollment(
            long idEnrollment,
            SqlConnection connection,
            SqlTransaction transaction)
        {
            string sql = @"
                DELETE FROM Edu_Enrollment
                WHERE IdEnrollment = @IdEnrollment";

            using (var cmd =
                new SqlCommand(
                    sql,
                    connection,
                    transaction))
            {
                cmd.Parameters.Add(
                    "@IdEnrollment",
                    SqlDbType.BigInt)
                    .Value = idEnrollment;

                cmd.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// Returns true when another enrollment already links the same class and person. Rows with
        /// IdEnrollment equal to idEnrollment are excluded, so an update does not count the row
        /// itself. For example, suppose row 7 has class 3 and person 12. Checking (7, 3, 12)
        /// returns false, while checking (0, 3, 12) counts row 7 and returns true. Inactive rows
        /// are counted too, since IsActive is not filtered.
        /// </summary>
        public bool CheckDuplicateEnrollment(
    long idEnrollment,
    int idClass,
    int idPerson,
    string connectionString)
        {
            using (SqlConnection con =
                new SqlConnection(connectionString))
            {
                string sql = @"SELECT COUNT(*)
          FROM Edu_Enrollment
          WHERE IdClass = @IdClass
            AND IdPerson = @IdPerson
            AND IdEnrollment <> @IdEnrollment";

                SqlCommand cmd =
                    new SqlCommand(sql, con);

                cmd.Parameters.AddWithValue(
                    "@IdEnrollment",
                    idEnrollment);

                cmd.Parameters.AddWithValue(
                    "@IdClass",
                    idClass);

                cmd.Parameters.AddWithValue(
                    "@IdPerson",
                    idPerson);

                con.Open();

                // COUNT(*) always yields exactly one row, so ExecuteScalar has a number to convert
                // even when nothing matches.
                return Convert.ToInt32(
                    cmd.ExecuteScalar()) > 0;
            }
        }


        /// <summary>
        /// Returns the active financial items of one enrollment as a list, empty when there are
        /// none. Each row joins an Edu_EnrollmentItem with its Com_FinancialItem definition.
        /// </summary>
        public List<EnrollmentItemInfo> GetFinancialItems(
    long idEnrollment)
        {
            List<EnrollmentItemInfo> list =
                new List<EnrollmentItemInfo>();

            using (SqlConnection connection =
                new SqlConnection(
                    Common.DbConfig.ConnectionString))
            {
                connection.Open();

                // Name, EffectType, CalculationType and IsMandatory come from the item definition.
                // CalculationOrder comes from the enrollment item itself, and the list is sorted
                // ascending by that value. Items with equal CalculationOrder come back in no
                // guaranteed order.
                string sql = @"
                SELECT
                    EI.IdEnrollmentItem,
                    EI.IdEnrollment,
                    EI.IdFinancialItem,
                    EI.BaseAmount,
                    EI.CalculationValue,
                    EI.Amount,
                    EI.Description,
                    EI.IsActive,
                    EI.UserNew,
                    EI.DateNew,
                    EI.UserEdit,
                    EI.DateEdit,

                    FI.Name                AS FinancialItemName,
                    FI.EffectType,
                    FI.CalculationType,
                    EI.CalculationOrder,
                    FI.IsMandatory

                FROM Edu_EnrollmentItem EI
                INNER JOIN Com_FinancialItem FI
                    ON FI.IdFinancialItem = EI.IdFinancialItem

                WHERE EI.IdEnrollment = @IdEnrollment
                  AND EI.IsActive = 1

                ORDER BY EI.CalculationOrder";

                using (SqlCommand command =
                    new SqlCommand(sql, connection))
                {
                    command.Parameters.AddWithValue(
                        "@IdEnrollment",
                        idEnrollment);

                    using (SqlDataReader reader =
                        command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Unlike GetEnrollment, NULL dates here become null DateTime? values
                            // inline, while NULL text columns still become empty strings.
                            list.Add(
                                new EnrollmentItemInfo
                                {
                                    IdEnrollmentItem =
                                        Convert.ToInt64(
                                            reader["IdEnrollmentItem"]),

                                    IdEnrollment =
                                        Convert.ToInt64(
                                            reader["IdEnrollment"]),

                                    IdFinancialItem =
                                        Convert.ToInt32(
                                            reader["IdFinancialItem"]),

                                    BaseAmount =
                                        Convert.ToDecimal(
                                            reader["BaseAmount"]),

                                    CalculationValue =
                                        Convert.ToDecimal(
                                            reader["CalculationValue"]),

                                    Amount =
                                        Convert.ToDecimal(
                                            reader["Amount"]),

                                    Description =
                                        reader["Description"].ToString(),

                                    IsActive =
                                        Convert.ToBoolean(
                                            reader["IsActive"]),

                                    UserNew =
                                        reader["UserNew"].ToString(),

                                    DateNew =
                                        reader["DateNew"] != DBNull.Value
                                            ? (DateTime?)Convert.ToDateTime(
                                                reader["DateNew"])
                                            : null,

                                    UserEdit =
                                        reader["UserEdit"].ToString(),

                                    DateEdit =
                                        reader["DateEdit"] != DBNull.Value
                                            ? (DateTime?)Convert.ToDateTime(
                                                reader["DateEdit"])
                                            : null,

                                    FinancialItemName =
                                        reader["FinancialItemName"].ToString(),

                                    EffectType =
                                        Convert.ToByte(
                                            reader["EffectType"]),

                                    CalculationType =
                                        Convert.ToByte(
                                            reader["CalculationType"]),

                                    CalculationOrder =
                                        Convert.ToInt16(
                                            reader["CalculationOrder"]),

                                    IsMandatory =
                                        Convert.ToBoolean(
                                            reader["IsMandatory"])
                                });
                        }
                    }
                }
            }

            return list;
        }

    }
}
