/*
 * Reads payment lists and the financial summary for a reference id, passing each call to a new
 * FinancialPaymentDAL; FinancialPaymentValidator uses the summary to cap payment amounts.
 */
using System.Collections.Generic;
using Peltavex.ViewModels.Financial.Payment;

namespace Peltavex.Business.Financial.Payment
{
    using Peltavex.DataLayer.Financial.Payment;

    public class FinancialPaymentBLL
    {
        public List<FinancialPaymentListVM>
            GetPaymentsByReference(
            long referenceId,
            string connectionString)
        {
            FinancialPaymentDAL dal =
                new FinancialPaymentDAL();

            return dal.GetPaymentsByReference(
                referenceId,
                connectionString);
        }

        public FinancialSummaryVM
            GetFinancialSummary(
            long referenceId,
            string connectionString)
        {
            FinancialPaymentDAL dal =
                new FinancialPaymentDAL();

            // Returns the DAL result unchanged, including null, which the validator treats as
            // missing financial data.
            return dal.GetFinancialSummary(
                referenceId,
                connectionString);
        }
    }
}
