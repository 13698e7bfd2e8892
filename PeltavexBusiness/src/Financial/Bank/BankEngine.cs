/*
 * Entry point for recording a bank receipt. It validates the request with BankValidator and passes
 * it to BankBLL only when validation succeeds; otherwise the validator's failure result is
 * returned. The POS overload copies a PosReceiveVM field by field into a BankReceiveVM and then
 * takes the same path.
 */
using Peltavex.ViewModels.Financial.Bank;

namespace Peltavex.Business.Financial.Bank
{
    public class BankEngine
    {
        public BankResultVM Receive(
            BankReceiveVM vm,
            string connectionString)
        {
            var validator = new BankValidator();

            var validation =
                validator.Validate(vm);

            // A failed validation result is returned as is, so nothing is written.
            if (!validation.Success)
                return validation;

            var bll = new BankBLL();

            return bll.Receive(
                vm,
                connectionString);
        }
        public BankResultVM Receive(
            PosReceiveVM vm,
            string connectionString)
        {
            // Only the listed fields are copied, so anything else on PosReceiveVM is not carried
            // over. vm is read directly, so it must not be null.
            var baseVm = new BankReceiveVM
            {
                Amount = vm.Amount,

                TransactionDate = vm.TransactionDate,

                ReferenceId = vm.ReferenceId,
                ReferenceTypeKey = vm.ReferenceTypeKey,

                PersonId = vm.PersonId,
                PersonName = vm.PersonName,

                UserId = vm.UserId,
                UserName = vm.UserName,

                CenterId = vm.CenterId,

                Description = vm.Description,

                AccountCode = vm.AccountCode,

                AccountNumber = vm.AccountNumber,
                BankName = vm.BankName,
                CardNumber = vm.CardNumber,
                TrackingNumber = vm.TrackingNumber,

                PaymentType = vm.PaymentType
            };
            return Receive(
                baseVm,
                connectionString);

        }
    }
}
