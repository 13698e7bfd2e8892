/*
 * Stores and reads the fee item rows of an enrollment in the Edu_EnrollmentItem table. The insert,
 * update and both delete methods run on a connection and transaction passed in by the caller and
 * never open, commit or close them, so the caller must open the connection and begin the
 * transaction first. GetEnrollmentItems instead opens its own connection from a connection string,
 * joins each row to Com_FinancialItem for its name, and returns the rows sorted by
 * CalculationOrder. The class has no fields, so no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Peltavex.ViewModels.Academy;

namespace Peltavex.DataLayer.Academy
{
    /// <summary>
    /// Fee item rows are written only through a caller's connection and transaction, so they commit
    /// or roll back together with their enrollment.
    /// </summary>
    public class EnrollmentItemDAL
    {
        /// <summary>
        /// Copies the fee item's effect, calculation type, mandatory flag and order into the row,
        /// so later reads of this row do not depend on the fee item definition.
        /// </summary>
        public void InsertEnrollmentItem(
    EnrollmentItemInfo info,
    SqlConnection connection,
    SqlTransaction transaction)
        {
            // No identity is read back here, so the caller does not learn the new
            // IdEnrollmentItem.
            string sql = @"
            INSERT INTO Edu_EnrollmentItem
            (
                IdEnrollment,
                IdFinancialItem,
                BaseAmount,
                CalculationValue,
                Amount,
                CalculationOrder,
                EffectType,
                CalculationType,
                IsMandatory,
                Description,
                IsActive,
                UserNew,
                DateNew,
                UserEdit,
                DateEdit
            )
            VALUES
            (
                @IdEnrollment,
                @IdFinancialItem,
                @BaseAmount,
                @CalculationValue,
                @Amount,
                @CalculationOrder,
                @EffectType,
                @CalculationType,
                @IsMandatory,
                @Description,
                @IsActive,
                @UserNew,
                @DateNew,
                @UserEdit,
                @DateEdit
            )";

            // The transaction must be passed to the command because SqlClient throws when a
            // command runs on a connection that has an open local transaction but the command's
            // Transaction is not set.
            using (SqlCommand cmd =
                new SqlCommand(
                    sql,
                    connection,
                    transaction))
            {
                // Each parameter gets an explicit SqlDbType, such as BigInt for the long
                // enrollment id and Int for the fee item id, so the server type does not depend on
                // what SqlClient would infer from the value.
                cmd.Parameters.Add(
                    "@IdEnrollment",
                    SqlDbType.BigInt)
                    .Value = info.IdEnrollment;

                cmd.Parameters.Add(
                    "@IdFinancialItem",
                    SqlDbType.Int)
                    .Value = info.IdFinancialItem;

                // All three money values are sent as decimal(18,2) and rounded to two places by
                // the server.
                SqlParameter baseAmount = cmd.Parameters.Add(
                    "@BaseAmount",
                    SqlDbType.Decimal);
                baseAmount.Precision = 18;
                baseAmount.Scale = 2;
                baseAmount.Value = info.BaseAmount;

                SqlParameter calculationValue = cmd.Parameters.Add(
                    "@CalculationValue",
                    SqlDbType.Decimal);
                calculationValue.Precision = 18;
                calculationValue.Scale = 2;
                calculationValue.Value = info.CalculationValue;

                SqlParameter amount = cmd.Parameters.Add(
                    "@Amount",
                    SqlDbType.Decimal);
                amount.Precision = 18;
                amount.Scale = 2;
                amount.Value = info.Amount;

                // CalculationOrder goes as SmallInt, and GetEnrollmentItems sorts by it, so this
                // value decides where the item appears when the enrollment's items are read back.
                cmd.Parameters.Add(
                    "@CalculationOrder",
                    SqlDbType.SmallInt)
                    .Value = info.CalculationOrder;

                // EffectType and CalculationType are sent as TinyInt and read back with
                // Convert.ToByte, so their values must fit in 0 to 255.
                cmd.Parameters.Add(
                    "@EffectType",
                    SqlDbType.TinyInt)
                    .Value = info.EffectType;

                cmd.Parameters.Add(
                    "@CalculationType",
                    SqlDbType.TinyInt)
                    .Value = info.CalculationType;

                cmd.Parameters.Add(
                    "@IsMandatory",
                    SqlDbType.Bit)
                    .Value = info.IsMandatory;

                // With a Size of 500 set, SqlClient sends at most 500 characters of the
                // description. A null description becomes DBNull and is stored as SQL NULL.
                cmd.Parameters.Add(
                    "@Description",
                    SqlDbType.VarChar,
                    500)
                    .Value =
                    (object)info.Description
                    ?? DBNull.Value;

                cmd.Parameters.Add(
                    "@IsActive",
                    SqlDbType.Bit)
                    .Value = info.IsActive;

                // A parameter whose Value is a plain null counts as not supplied, and the
                // statement fails. The null-to-DBNull pattern on the audit columns stores NULL
                // instead.
                cmd.Parameters.Add(
                    "@UserNew",
                    SqlDbType.VarChar,
                    50)
                    .Value =
                    (object)info.UserNew
                    ?? DBNull.Value;

                // DateNew and DateEdit are stored exactly as the caller provides them. The update
                // below takes its edit time from the server instead.
                cmd.Parameters.Add(
                    "@DateNew",
                    SqlDbType.DateTime)
                    .Value =
                    (object)info.DateNew
                    ?? DBNull.Value;

                cmd.Parameters.Add(
                    "@UserEdit",
                    SqlDbType.VarChar,
                    50)
                    .Value =
                    (object)info.UserEdit
                    ?? DBNull.Value;

                cmd.Parameters.Add(
                    "@DateEdit",
                    SqlDbType.DateTime)
                    .Value =
                    (object)info.DateEdit
                    ?? DBNull.Value;

                // Nothing is caught here, so a SqlException reaches the caller, which still owns
                // the transaction and decides whether to roll it back.
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Only the value, amount, description, active flag and editor change; the enrollment, fee
        /// item, base amount and order stay as they were inserted.
        /// </summary>
        public void UpdateEnrollmentItem(EnrollmentItemInfo info,SqlConnection connection,SqlTransaction transaction)
        {
            // DateEdit is set by GETDATE() on the server, so info.DateEdit is ignored and the
            // stored time comes from the database clock.
            string sql = @"
            UPDATE Edu_EnrollmentItem
            SET
                CalculationValue = @CalculationValue,
                Amount = @Amount,
                Description = @Description,
                IsActive = @IsActive,
                UserEdit = @UserEdit,
                DateEdit = GETDATE()
            WHERE
                IdEnrollmentItem = @IdEnrollmentItem";

            // The parameter order differs from the SQL text, which works because SqlClient binds
            // by name.
            using (SqlCommand cmd =
                new SqlCommand(
                    sql,
                    connection,
                    transaction))
            {
                SqlParameter calculationValue = cmd.Parameters.Add(
                    "@CalculationValue",
                    SqlDbType.Decimal);
                calculationValue.Precision = 18;
                calculationValue.Scale = 2;
                calculationValue.Value = info.CalculationValue;

                SqlParameter amount = cmd.Parameters.Add(
                    "@Amount",
                    SqlDbType.Decimal);
                amount.Precision = 18;
                amount.Scale = 2;
                amount.Value = info.Amount;

                cmd.Parameters.Add(
                    "@Description",
                    SqlDbType.VarChar,
                    500)
                    .Value =
                    (object)info.Description
                    ?? DBNull.Value;

                cmd.Parameters.Add(
                    "@IsActive",
                    SqlDbType.Bit)
                    .Value = info.IsActive;

                cmd.Parameters.Add(
                    "@UserEdit",
                    SqlDbType.VarChar,
                    50)
                    .Value =
                    (object)info.UserEdit
                    ?? DBNull.Value;

                // The row is found only by IdEnrollmentItem. If no row has that id, the update
                // changes nothing and raises no error, because the affected-row count from
                // ExecuteNonQuery is discarded.
                cmd.Parameters.Add(
                    "@IdEnrollmentItem",
                    SqlDbType.BigInt)
                    .Value = info.IdEnrollmentItem;

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Removes one fee item row by its id within the caller's transaction, so a rollback
        /// restores it. An id that matches no row deletes nothing and does not throw.
        /// </summary>
        public void DeleteEnrollmentItem(
            long idEnrollmentItem,
            SqlConnection connection,
            SqlTransaction transaction)
        {
            string sql = @"
            DELETE FROM Edu_EnrollmentItem
            WHERE IdEnrollmentItem = @IdEnrollmentItem";

            using (SqlCommand cmd =
                new SqlCommand(
                    sql,
                    connection,
                    transaction))
            {
                cmd.Parameters.Add(
                    "@IdEnrollmentItem",
                    SqlDbType.BigInt)
                    .Value = idEnrollmentItem;

                cmd.ExecuteNonQuery();
            }
        }

        public EnrollmentItemInfo GetEnrollmentItem(
    long idEnrollmentItem,
    string connectionString)
    {
    return null;
    }

        /// <summary>
        /// Unlike GetFinancialItems, this returns inactive items as well, with the type, mandatory
        /// and order fields read from the enrollment item row instead of the fee item definition.
        /// </summary>
        public List<EnrollmentItemInfo>
    GetEnrollmentItems(
        long idEnrollment,
        string connectionString)
        {
            // The list is created before the query runs, so an enrollment with no items returns an
            // empty list, not null.
            List<EnrollmentItemInfo> list =
                new List<EnrollmentItemInfo>();

            // This method creates and owns its own connection, unlike the write methods, so it is
            // not part of any transaction the caller has open.
            using (SqlConnection con =
                new SqlConnection(connectionString))
            {
                // The INNER JOIN leaves out any enrollment item whose IdFinancialItem has no
                // matching Com_FinancialItem row. Items with the same CalculationOrder come back
                // in no guaranteed order.
                string sql = @"
        SELECT
            EI.IdEnrollmentItem,
            EI.IdEnrollment,
            EI.IdFinancialItem,
            EI.BaseAmount,
            EI.CalculationValue,
            EI.Amount,
            EI.CalculationOrder,
            EI.EffectType,
            EI.CalculationType,
            EI.IsMandatory,
            EI.Description,
            EI.IsActive,

            FI.Name AS FinancialItemName

        FROM Edu_EnrollmentItem EI

        INNER JOIN Com_FinancialItem FI
            ON EI.IdFinancialItem = FI.IdFinancialItem

        WHERE EI.IdEnrollment = @IdEnrollment

        ORDER BY EI.CalculationOrder";

                SqlCommand cmd =
                    new SqlCommand(sql, con);

                // AddWithValue infers BigInt from the long argument, which matches the column type
                // used by the write methods.
                cmd.Parameters.AddWithValue(
                    "@IdEnrollment",
                    idEnrollment);

                // The connection opens just before the query runs. The using block disposes it,
                // which closes it, even if a read or a conversion throws.
                con.Open();

                SqlDataReader dr =
                    cmd.ExecuteReader();

                while (dr.Read())
                {
                    EnrollmentItemInfo item =
                        new EnrollmentItemInfo();

                    // Each Convert call expects a non-NULL column, because Convert.ToInt64 and the
                    // similar calls throw InvalidCastException when given DBNull.
                    item.IdEnrollmentItem =
                        Convert.ToInt64(
                            dr["IdEnrollmentItem"]);

                    item.IdEnrollment =
                        Convert.ToInt64(
                            dr["IdEnrollment"]);

                    item.IdFinancialItem =
                        Convert.ToInt32(
                            dr["IdFinancialItem"]);

                    item.BaseAmount =
                        Convert.ToDecimal(
                            dr["BaseAmount"]);

                    item.CalculationValue =
                        Convert.ToDecimal(
                            dr["CalculationValue"]);

                    item.Amount =
                        Convert.ToDecimal(
                            dr["Amount"]);

                    item.CalculationOrder =
                        Convert.ToInt16(
                            dr["CalculationOrder"]);

                    // The name is read with ToString, so a NULL name becomes an empty string
                    // rather than null.
                    item.FinancialItemName =
                        dr["FinancialItemName"].ToString();

                    // EffectType and CalculationType come from this row as stored at insert time,
                    // so a later change to the fee item definition does not change these values.
                    item.EffectType =
                        Convert.ToByte(
                            dr["EffectType"]);

                    item.CalculationType =
                        Convert.ToByte(
                            dr["CalculationType"]);

                    // Convert.ToBoolean turns the bit column, which the reader returns as a bool,
                    // into the flag. A NULL value would throw here as well.
                    item.IsMandatory =
                        Convert.ToBoolean(
                            dr["IsMandatory"]);

                    // A NULL description stays null here, whereas the other readers turn it into
                    // an empty string.
                    item.Description =
    dr["Description"] == DBNull.Value
        ? null
        : dr["Description"].ToString();

                    item.IsActive =
                        Convert.ToBoolean(
                            dr["IsActive"]);

                    list.Add(item);
                }
            }

            // The returned list holds inactive rows too, so callers that want only active items
            // must filter on IsActive themselves.
            return list;
        }

        /// <summary>
        /// Removes every fee item of one enrollment; running it before DeleteEnrollment in one
        /// transaction removes the child rows first.
        /// </summary>
        public void DeleteByEnrollment(long idEnrollment,SqlConnection connection,SqlTransaction transaction)
        {
            // Rows are matched on IdEnrollment rather than the item id, so one statement removes
            // all of that enrollment's items. An enrollment with no items deletes zero rows
            // without error.
            string sql = @"
            DELETE FROM Edu_EnrollmentItem
            WHERE IdEnrollment = @IdEnrollment";

            using (SqlCommand cmd =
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

    }
}
