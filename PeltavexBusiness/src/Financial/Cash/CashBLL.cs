/*
 * Receives a cash payment by mapping the incoming receive model to a record and inserting it
 * through CashDAL, and reads the payments for a reference id straight from the same data layer.
 */
using Peltavex.ViewModels.Financial.Cash;

namespace Peltavex.Business.Financial.Cash
{
    using Peltavex.DataLayer.Financial.Cash;

    public class CashBLL
    {
        public CashResultVM Receive(
            CashReceiveVM vm,
            string connectionString)
        {
            CashMapper mapper =
                new CashMapper();

            CashRecordVM record =
                mapper.Map(vm);

            // Returns CashDAL's result unchanged; CashEngine runs the validation before it calls
            // this method.
            return new CashDAL().Insert(
                record,
                connectionString);
        }

        public System.Collections.Generic.List<CashPaymentListVM> GetPaymentsByReference(
    long referenceId,
    string connectionString)
        {
            return new Peltavex.DataLayer.Financial.Cash.CashDAL().
                GetPaymentsByReference(
                    referenceId,
                    connectionString);
        }
    }
}
