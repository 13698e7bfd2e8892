/*
 * Entry points for bank receipts and bank lookups. Receive maps a receive view model to a record
 * with BankMapper, inserts it through BankDAL and returns the DAL's result. The other methods read
 * payment types and accounts. A new DAL is created on each call. No validation happens here;
 * BankEngine runs BankValidator before calling Receive.
 */
using Peltavex.DataLayer.Financial.Bank;
using Peltavex.ViewModels.Financial.Bank;
using System.Collections.Generic;
using System.Linq;

namespace Peltavex.Business.Financial.Bank
{
    public class BankBLL
    {
        public BankResultVM Receive(
            BankReceiveVM vm,
            string connectionString)
        {
            var mapper = new BankMapper();

            var record = mapper.Map(vm);

            var dal = new BankDAL();

            return dal.Insert(
                record,
                connectionString);
        }
        public List<NoeVarizVM> GetNoeVariz(
            string connectionString)
        {
            var dal = new BankDAL();
            return dal.GetNoeVariz(
                connectionString);
        }

        public List<BankAccountVM> GetAccounts(
            string connectionString)
        {
            var dal = new BankDAL();

            return dal.GetAccounts(
                connectionString);
        }
        /// <summary>
        /// Keeps only the payment types whose name exactly equals one of four fixed strings, so a
        /// name that differs in spacing or characters is dropped; the order from the data layer is
        /// kept.
        /// </summary>
        public List<NoeVarizVM> GetEnrollmentPaymentMethods(
            string connectionString)
        {
            return GetNoeVariz(
                    connectionString)
                .Where(x =>
                    x.NoeVariz == "نقد"
                    ||
                    x.NoeVariz == "کارت به کارت"
                    ||
                    x.NoeVariz == "واریز"
                    ||
                    x.NoeVariz == "پوز")
                .ToList();
        }

    }
}
