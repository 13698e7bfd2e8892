/*
 * Writes cash-box receipts and reads them back for one enrollment. Insert adds a row to tbl_Sandoq
 * and takes its new identity. It then uses that identity to add a Fin_TransactionReference row
 * linking the receipt to a reference record. Both inserts share one connection and one
 * transaction, so either both rows are kept or neither is. GetPaymentsByReference follows the same
 * link the other way, joining active 'Cash' links of type 'Enrollment' to tbl_Sandoq. Insert
 * reports failure through its result object, while the read method lets database errors propagate
 * to its caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Peltavex.ViewModels.Financial.Cash;

namespace Peltavex.DataLayer.Financial.Cash
{
    public class CashDAL
    {
        /// <summary>
        /// Reports the outcome through Success, Message and FinancialId instead of throwing, and
        /// FinancialId is set only after a commit. A null record fails inside the try, so it comes
        /// back as a failed result carrying the NullReferenceException message.
        /// </summary>
        public CashResultVM Insert(CashRecordVM record, string connectionString)
        {
            CashResultVM result = new CashResultVM();

            using (var con = new SqlConnection(connectionString))
            {
                // Declared outside the try so the catch block can tell whether a transaction was
                // ever started.
                SqlTransaction tran = null;

                try
                {
                    con.Open();
                    // Both commands below join this transaction. Without it, a failed reference
                    // insert would leave a cash row with no link.
                    tran = con.BeginTransaction();

                    // INSERT INTO tbl_Sandoq

                    string sql = @"
                    INSERT INTO tbl_Sandoq
                    (
                        R_Id,
                        txtDateHazineh,
                        txtCurHazineh,
                        cmbVajeh,
                        cmbDaryaft,
                        txtKart,
                        UserNameNew,
                        DateNew,
                        UserCodeNew,
                        R_Markaz,
                        txtDescHazineh,
                        FlagClose,
                        cmbNoe,
                        txtCodeAmelHazineh,
                        txtNameAmelHazineh
                    )
                    VALUES
                    (
                        @R_Id,
                        @txtDateHazineh,
                        @txtCurHazineh,
                        @cmbVajeh,
                        '',
                        '',
                        @UserNameNew,
                        @DateNew,
                        @UserCodeNew,
                        @R_Markaz,
                        @txtDescHazineh,
                        0,
                        @cmbNoe,
                        @txtCodeAmelHazineh,
                        @txtNameAmelHazineh
                    );

                    SELECT CAST(SCOPE_IDENTITY() AS BIGINT);
                    ";

                    // The batch runs the INSERT and then selects SCOPE_IDENTITY(), which limits
                    // the value to this scope, so identities created by triggers are not returned.
                    // cmbDaryaft and txtKart are written as empty strings and FlagClose as 0
                    // directly in the SQL, so they need no parameters.
                    SqlCommand cmd = new SqlCommand(sql, con, tran);

                    // ---- PARAMETERS ----

                    cmd.Parameters
                    .Add("@R_Id", System.Data.SqlDbType.BigInt)
                    .Value = record.ReferenceId;

                    cmd.Parameters
                    .Add("@txtDateHazineh", System.Data.SqlDbType.NVarChar)
                    .Value = record.Date;

                    cmd.Parameters
                    .Add("@txtCurHazineh", System.Data.SqlDbType.Float)
                    .Value = Convert.ToDouble(record.Amount);

                    cmd.Parameters
                    .Add("@cmbVajeh", System.Data.SqlDbType.NVarChar)
                    .Value = record.PaymentMethod;

                    cmd.Parameters
                    .Add("@UserNameNew", System.Data.SqlDbType.NVarChar)
                    .Value = record.UserName ?? "";

                    // The creation time comes from the clock of the process running this code, not
                    // from the database server.
                    cmd.Parameters
                    .Add("@DateNew", System.Data.SqlDbType.DateTime)
                    .Value = DateTime.Now;

                    cmd.Parameters
                    .Add("@UserCodeNew", System.Data.SqlDbType.Int)
                    .Value = record.UserId;

                    cmd.Parameters
                    .Add("@R_Markaz", System.Data.SqlDbType.Int)
                    .Value = record.CenterId;

                    cmd.Parameters
                    .Add("@txtDescHazineh", System.Data.SqlDbType.NVarChar)
                    .Value = record.Description ?? "";

                    cmd.Parameters
                    .Add("@cmbNoe", System.Data.SqlDbType.NVarChar)
                    .Value = record.TransactionType;

                    cmd.Parameters
                    .Add("@txtCodeAmelHazineh", System.Data.SqlDbType.Float)
                    .Value = record.PersonId;

                    // Like the other text fields, a null PersonName falls back to "".
                    cmd.Parameters
                    .Add("@txtNameAmelHazineh", System.Data.SqlDbType.NVarChar)
                    .Value = record.PersonName ?? "";

                    // ExecuteScalar returns the first column of the first result set. The INSERT
                    // produces no result set, so that value is the BIGINT cast of SCOPE_IDENTITY.
                    long financialId = Convert.ToInt64(cmd.ExecuteScalar());

                    // INSERT INTO Fin_TransactionReference

                    string refSql = @"
                    INSERT INTO Fin_TransactionReference
                    (
                        FinancialTypeKey,
                        FinancialId,
                        ReferenceTypeKey,
                        ReferenceId,
                        Description,
                        IsActive,
                        UserNew,
                        DateNew
                    )
                    VALUES
                    (
                        @FinancialTypeKey,
                        @FinancialId,
                        @ReferenceTypeKey,
                        @ReferenceId,
                        @Description,
                        1,
                        @UserNew,
                        @DateNew
                    )";

                    using (SqlCommand refCmd = new SqlCommand(refSql, con, tran))
                    {
                        // Both type keys come from the record, so this method can write any pair
                        // of keys. GetPaymentsByReference only finds rows whose keys are 'Cash'
                        // and 'Enrollment'.
                        refCmd.Parameters.Add("@FinancialTypeKey", SqlDbType.NVarChar, 30).Value = record.FinancialTypeKey;
                        refCmd.Parameters.Add("@FinancialId", SqlDbType.BigInt).Value = financialId;
                        refCmd.Parameters.Add("@ReferenceTypeKey", SqlDbType.NVarChar, 50).Value = record.ReferenceTypeKey;
                        // The same ReferenceId is stored in tbl_Sandoq.R_Id and in the link row,
                        // so both sides carry the reference.
                        refCmd.Parameters.Add("@ReferenceId", SqlDbType.BigInt).Value = record.ReferenceId;
                        refCmd.Parameters.Add("@Description", SqlDbType.NVarChar, 500).Value = record.Description ?? "";
                        refCmd.Parameters.Add("@UserNew", SqlDbType.NVarChar, 50).Value = record.UserName ?? "";
                        // DateTime.Now is read a second time, so this DateNew can differ slightly
                        // from the one stored in tbl_Sandoq.
                        refCmd.Parameters.Add("@DateNew", SqlDbType.DateTime).Value = DateTime.Now;

                        refCmd.ExecuteNonQuery();
                    }

                    // Commit runs only after both inserts succeed. An exception before this point
                    // leaves neither row in the database.
                    tran.Commit();

                    result.Success = true;
                    result.Message = "ثبت صندوق با موفقیت انجام شد.";
                    result.FinancialId = financialId;

                    return result;
                }
                catch (Exception ex)
                {
                    // tran is null when Open or BeginTransaction failed, and then there is nothing
                    // to roll back. A rollback that fails on a broken connection is ignored, so the
                    // original error is the one reported.
                    if (tran != null)
                    {
                        try { tran.Rollback(); } catch { }
                    }

                    result.Success = false;
                    // Only the exception message is returned; the stack trace and any inner
                    // exceptions are dropped.
                    result.Message = ex.Message;

                    return result;
                }
            }
        }

        /// <summary>
        /// Lists cash receipts of one enrollment, newest first by key. Only active links count, and
        /// bank receipts are not included.
        /// </summary>
        public List<CashPaymentListVM> GetPaymentsByReference(long referenceId, string connectionString)
        {
            List<CashPaymentListVM> list = new List<CashPaymentListVM>();

            using (SqlConnection con = new SqlConnection(connectionString))
            {
                // SELECT:
                // 1- Get all financial transactions related to enrollment
                // 2- Join Fin_TransactionReference with tbl_Sandoq
                // 3- Filter by referenceId + ReferenceTypeKey = 'Enrollment'
                string sql = @"
                SELECT
                    S.txtDateHazineh AS Date,
                    S.txtCurHazineh AS Amount,
                    S.cmbVajeh AS PaymentMethod

                FROM Fin_TransactionReference R

                INNER JOIN tbl_Sandoq S
                    ON S.IdSandoq = R.FinancialId

                WHERE
                    R.ReferenceTypeKey = 'Enrollment'
                    AND R.ReferenceId = @ReferenceId
                    AND R.IsActive = 1
                    AND R.FinancialTypeKey = 'Cash'

                ORDER BY
                    S.IdSandoq DESC
                ";

                // Sorting is by the identity key, not the text date. A receipt entered later but
                // dated earlier therefore still comes first.
                using (SqlCommand cmd = new SqlCommand(sql, con))
                {
                    // assign enrollment id
                    cmd.Parameters.Add("@ReferenceId", System.Data.SqlDbType.BigInt)
                        .Value = referenceId;

                    // The connection opens only once the command and its parameter are ready. The
                    // using blocks close the reader and the connection even if reading throws.
                    con.Open();

                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // Date keeps the stored text, and a NULL date becomes "" because
                            // DBNull.ToString() returns an empty string. A NULL amount would make
                            // Convert.ToDecimal throw.
                            CashPaymentListVM vm = new CashPaymentListVM();

                            // payment date
                            vm.Date = dr["Date"].ToString();

                            // payment amount
                            vm.Amount = Convert.ToDecimal(dr["Amount"]);

                            // payment method (cash / pos / card ...)
                            vm.PaymentMethod = dr["PaymentMethod"].ToString();

                            list.Add(vm);
                        }
                    }
                }
            }

            // An enrollment with no matching links yields an empty list, never null.
            return list;
        }
    }
}
