/*
 * Reads the payments recorded against an enrollment from two sources: cash-box rows in tbl_Sandoq
 * and bank deposits in KhaVarizHesab. Both are reached through Fin_TransactionReference links
 * whose reference type is 'Enrollment'. GetPaymentsByReference merges the two sources into one
 * list. GetFinancialSummary adds up the same two sources and compares the total with the
 * enrollment's FinalAmount. Each method opens its own connection and lets database errors
 * propagate.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Peltavex.ViewModels.Financial.Payment;

namespace Peltavex.DataLayer.Financial.Payment
{
    public class FinancialPaymentDAL
    {
        public List<FinancialPaymentListVM> GetPaymentsByReference(long referenceId, string connectionString)
        {
            var list = new List<FinancialPaymentListVM>();

            using (var conn = new SqlConnection(connectionString))
            {
                // UNION ALL keeps duplicate rows, so two payments with identical date, amount and
                // method both appear. The final ORDER BY applies to the combined result and uses
                // the alias from the first branch.
                var sql = @"

                    SELECT
                        S.txtDateHazineh     AS PaymentDate,
                        S.txtCurHazineh      AS Amount,
                        S.cmbVajeh           AS PaymentMethod

                    FROM Fin_TransactionReference R

                    INNER JOIN tbl_Sandoq S
                    ON S.IdSandoq = R.FinancialId

                    WHERE
                        R.ReferenceId=@ReferenceId
                        AND R.ReferenceTypeKey='Enrollment'
                        AND R.FinancialTypeKey='Cash'

                    UNION ALL

                    SELECT
                        B.DateVariz          AS PaymentDate,
                        B.MablaghVariz       AS Amount,
                        B.NoeVariz           AS PaymentMethod

                    FROM Fin_TransactionReference R

                    INNER JOIN KhaVarizHesab B
                    ON B.IdVariz = R.FinancialId

                    WHERE
                        R.ReferenceId=@ReferenceId
                        AND R.ReferenceTypeKey='Enrollment'
                        AND R.FinancialTypeKey='Bank'

                    ORDER BY PaymentDate DESC";

                using (var cmd = new SqlCommand(sql, conn))
                {
                    cmd.Parameters.Add("@ReferenceId", System.Data.SqlDbType.BigInt).Value = referenceId;

                    conn.Open();

                    using (var dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            var vm = new FinancialPaymentListVM();

                            // The date is turned into text whatever its column type. If a branch
                            // returns a date type, ToString formats it with the current culture.
                            vm.Date = dr["PaymentDate"].ToString();
                            vm.Amount = Convert.ToDecimal(dr["Amount"]);
                            vm.PaymentMethod = dr["PaymentMethod"].ToString();

                            list.Add(vm);
                        }
                    }
                }
            }

            return list;
        }

        public FinancialSummaryVM GetFinancialSummary(long referenceId, string connectionString)
        {
            var result = new FinancialSummaryVM();

            using (var con = new SqlConnection(connectionString))
            {
                // Each ISNULL turns a SUM over no rows, which is NULL, into 0, so PaidAmount is 0
                // when the enrollment has no cash or bank links. Example: FinalAmount 1000, cash
                // 300 and 200, bank 250 gives PaidAmount 750.
                var sql = @"

                SELECT
                    E.FinalAmount,

                    ISNULL(
                    (
                        SELECT SUM(txtCurHazineh)

                        FROM Fin_TransactionReference R

                        INNER JOIN tbl_Sandoq S
                        ON S.IdSandoq = R.FinancialId

                        WHERE
                            R.ReferenceTypeKey='Enrollment'
                            AND R.ReferenceId=E.IdEnrollment
                            AND R.FinancialTypeKey='Cash'
                    ),0)

                    +

                    ISNULL(
                    (
                        SELECT SUM(MablaghVariz)

                        FROM Fin_TransactionReference R

                        INNER JOIN KhaVarizHesab B
                        ON B.IdVariz = R.FinancialId

                        WHERE
                            R.ReferenceTypeKey='Enrollment'
                            AND R.ReferenceId=E.IdEnrollment
                            AND R.FinancialTypeKey='Bank'
                    ),0)

                    AS PaidAmount

                FROM Edu_Enrollment E

                WHERE E.IdEnrollment=@IdEnrollment";

                using (var cmd = new SqlCommand(sql, con))
                {
                    cmd.Parameters
                        .Add("@IdEnrollment", System.Data.SqlDbType.BigInt)
                        .Value = referenceId;

                    con.Open();

                    var dr = cmd.ExecuteReader();

                    // When no enrollment has this id, no row is read and the summary keeps its
                    // default values.
                    if (dr.Read())
                    {
                        result.TotalAmount = Convert.ToDecimal(dr["FinalAmount"]);
                        result.PaidAmount = Convert.ToDecimal(dr["PaidAmount"]);
                        // With the example above, 1000 - 750 leaves 250. Overpayment gives a
                        // negative value, since nothing clamps it.
                        result.RemainingAmount = result.TotalAmount - result.PaidAmount;
                        result.InstallmentCount = 0;
                    }

                    dr.Close();
                }
            }

            return result;
        }
    }
}
