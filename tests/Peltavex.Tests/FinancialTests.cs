/*
 * Checks receipts against an academy enrolment. Cash receipts go through CashEngine and
 * CashValidator, bank and POS receipts through BankEngine. FinancialPaymentBLL and
 * FinancialPaymentValidator supply the combined payment list, the summary and the remaining-amount
 * check. Enrolled gives each test a database with enrolment 1 and bank account 1, so every receipt
 * uses ReferenceId 1 and AccountCode 1. Cash builds a complete cash receipt for a given amount,
 * which the validator test then breaks one field at a time.
 */
using System.Linq;
using Peltavex.Business.Academy;
using Peltavex.Business.Financial;
using Peltavex.Business.Financial.Bank;
using Peltavex.Business.Financial.Cash;
using Peltavex.Business.Financial.Payment;
using Peltavex.ViewModels.Academy;
using Peltavex.ViewModels.Financial.Bank;
using Peltavex.ViewModels.Financial.Cash;
using Peltavex.ViewModels.Financial.Common;
using Xunit;

namespace Peltavex.Tests
{
    // Jobs 25 to 27: cash and bank receipts of an enrolment, its payments and summary.
    public class FinancialTests
    {
        /// <summary>
        /// Enrolment 1 with a final amount of 1,000,000, and account 1 at «ملت» (the test's own rows).
        /// </summary>
        private static TestDatabase Enrolled()
        {
            // The caller disposes the returned database. The inserts give the enrolment, the bank
            // and the account id 1 on the fresh tables.
            var db = new TestDatabase();
            db.Execute("INSERT INTO Edu_Enrollment (IdClass, IdPerson, RegisterDate, FinalAmount) VALUES (1, 1, '1405/09/01', 1000000)");
            db.Execute("INSERT INTO KhaBank (BankName) VALUES (N'ملت'); INSERT INTO KhaHesab (R_CodeBank, NoeHesab, ShomarhHesab, chkPoz, NamePozH) VALUES (1, N'جاری', '123-4', 1, N'پوز ۱')");
            return db;
        }

        private static CashReceiveVM Cash(decimal amount)
        {
            return new CashReceiveVM
            {
                Amount = amount, TransactionDate = "1405/09/02", ReferenceId = 1, ReferenceTypeKey = ReferenceTypeKeys.Enrollment,
                PersonId = 1, PersonName = "سارا", UserId = 1, UserName = "admin", PaymentMethod = "نقد"
            };
        }

        [Fact]
        public void CashReceiptIsStoredAgainstItsReference()
        {
            using (var db = Enrolled())
            {
                CashResultVM result = new CashEngine().Receive(Cash(300000), db.ConnectionString);
                // Bank deposit 1 on the same reference: its link shares FinancialId 1 with the cash receipt.
                new BankEngine().Receive(new BankReceiveVM
                {
                    Amount = 200000, TransactionDate = "1405/09/03", ReferenceId = 1, ReferenceTypeKey = ReferenceTypeKeys.Enrollment,
                    AccountCode = 1, PaymentType = "واریز", UserName = "admin"
                }, db.ConnectionString);

                Assert.True(result.Success, result.Message);
                // The first receipt on the database gets FinancialId 1.
                Assert.Equal(1, result.FinancialId);
                // CashBLL lists only the cash receipt for the reference, not the bank deposit made
                // against it.
                CashPaymentListVM payment = Assert.Single(new CashBLL().GetPaymentsByReference(1, db.ConnectionString));
                Assert.Equal(("1405/09/02", 300000m, "نقد"), (payment.Date, payment.Amount, payment.PaymentMethod));
                Assert.Equal("Cash", db.Scalar("SELECT FinancialTypeKey FROM Fin_TransactionReference WHERE FinancialId = 1"));
            }
        }

        [Fact]
        public void CashValidatorRefusesEachMissingPart()
        {
            var validator = new CashValidator();
            // Each copy lacks exactly one part, so each message below belongs to one check: amount
            // 0, a blank date, PersonId 0 or UserId 0.
            CashReceiveVM noAmount = Cash(0), noDate = Cash(1), noPerson = Cash(1), noUser = Cash(1);
            noDate.TransactionDate = " ";
            noPerson.PersonId = 0;
            noUser.UserId = 0;

            // A null view model gets a failure message rather than an exception.
            Assert.Equal("اطلاعات دریافت ارسال نشده است.", validator.ValidateReceive(null).Message);
            Assert.Equal("مبلغ دریافت باید بیشتر از صفر باشد.", validator.ValidateReceive(noAmount).Message);
            Assert.Equal("تاریخ دریافت مشخص نشده است.", validator.ValidateReceive(noDate).Message);
            Assert.Equal("شخص دریافت کننده مشخص نشده است.", validator.ValidateReceive(noPerson).Message);
            Assert.Equal("کاربر ثبت کننده مشخص نشده است.", validator.ValidateReceive(noUser).Message);
            Assert.True(validator.ValidateReceive(Cash(1)).Success);
        }

        [Fact]
        public void BankAndPosReceiptsAreStoredAgainstTheChosenAccount()
        {
            using (var db = Enrolled())
            {
                var engine = new BankEngine();
                BankResultVM bank = engine.Receive(new BankReceiveVM
                {
                    Amount = 200000, TransactionDate = "1405/09/03", ReferenceId = 1, ReferenceTypeKey = ReferenceTypeKeys.Enrollment,
                    AccountCode = 1, PaymentType = "کارت به کارت", TrackingNumber = "T-1", PersonName = "سارا", UserName = "admin"
                }, db.ConnectionString);
                // A PosReceiveVM goes through the same Receive and, like the bank receipt, is
                // stored against account 1.
                BankResultVM pos = engine.Receive(new PosReceiveVM
                {
                    Amount = 100000, TransactionDate = "1405/09/04", ReferenceId = 1, ReferenceTypeKey = ReferenceTypeKeys.Enrollment,
                    AccountCode = 1, PaymentType = "پوز", UserName = "admin"
                }, db.ConnectionString);

                Assert.True(bank.Success && pos.Success, bank.Message + pos.Message);
                // Both stored rows carry the bank name looked up from account 1's bank.
                Assert.Equal(2L, db.Scalar("SELECT COUNT(*) FROM KhaVarizHesab WHERE R_Hesab = 1 AND BankName = N'ملت'"));
                Assert.Equal("ملت", new BankBLL().GetAccounts(db.ConnectionString).Single().BankName);
                db.Execute("INSERT INTO KhaNoeVariz (NoeVariz) VALUES (N'چک'), (N'پوز'), (N'واریز')");
                // Of the three payment types inserted, only POS and deposit are offered for
                // enrolments; the cheque type is left out.
                Assert.Equal(new[] { "پوز", "واریز" }, new BankBLL().GetEnrollmentPaymentMethods(db.ConnectionString).Select(x => x.NoeVariz));

                // Each request lacks one value, so each message names it: a zero amount with an
                // account set, then an amount with no account.
                Assert.Equal("مبلغ پرداخت صحیح نیست.", engine.Receive(new BankReceiveVM { AccountCode = 1 }, db.ConnectionString).Message);
                Assert.Equal("حساب مقصد انتخاب نشده است.", engine.Receive(new BankReceiveVM { Amount = 1 }, db.ConnectionString).Message);
            }
        }

        [Fact]
        public void PaymentsAndSummaryOfAReferenceBoundTheNextPayment()
        {
            using (var db = Enrolled())
            {
                new CashEngine().Receive(Cash(300000), db.ConnectionString);
                new BankEngine().Receive(new BankReceiveVM
                {
                    Amount = 200000, TransactionDate = "1405/09/03", ReferenceId = 1, ReferenceTypeKey = ReferenceTypeKeys.Enrollment,
                    AccountCode = 1, PaymentType = "واریز", UserName = "admin"
                }, db.ConnectionString);

                var payments = new FinancialPaymentBLL();
                // The list combines the cash and bank receipts of the reference, with the bank
                // deposit listed first.
                Assert.Equal(new[] { 200000m, 300000m }, payments.GetPaymentsByReference(1, db.ConnectionString).Select(p => p.Amount));
                var summary = payments.GetFinancialSummary(1, db.ConnectionString);
                // Paid is 300,000 cash plus 200,000 bank, which leaves 500,000 of the enrolment's
                // 1,000,000.
                Assert.Equal((1000000m, 500000m, 500000m), (summary.TotalAmount, summary.PaidAmount, summary.RemainingAmount));

                var validator = new FinancialPaymentValidator();
                // A receipt equal to the remaining 500,000 passes, 500,001 is refused for
                // exceeding it, and a zero amount also fails.
                Assert.True(validator.ValidateReceive(1, 500000, db.ConnectionString).Success);
                Assert.StartsWith("مبلغ پرداخت از مانده ثبت نام بیشتر است.", validator.ValidateReceive(1, 500001, db.ConnectionString).Message);
                Assert.False(validator.ValidateReceive(1, 0, db.ConnectionString).Success);
            }
        }
    }
}
