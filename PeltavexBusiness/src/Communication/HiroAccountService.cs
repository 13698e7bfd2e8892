/*
 * Reads the remaining SMS credit. It takes the panel user name, password and address from the SMS
 * base record and asks HiroSmsCreditService for the credit.
 */
using System;
using System.Threading.Tasks;
using Peltavex.Framework.Communication.Providers.HiroSms;

namespace Peltavex.Business.Communication
{
    public class HiroAccountService
    {
        public async Task<decimal> GetRemainCreditAsync(string connectionString)
        {
            SmsBaseBLL smsBaseBll = new SmsBaseBLL();

            var smsBaseInfo =
                smsBaseBll.GetSmsBase(connectionString);

            // A missing base record throws before the service is called.
            if (smsBaseInfo == null)
            {
                throw new InvalidOperationException(
                    "اطلاعات پنل پیامک یافت نشد.");
            }

            // Null becomes empty and surrounding spaces are trimmed, so the checks below catch
            // both missing and blank values; for example, "  " trims to empty.
            string username =
                smsBaseInfo.UserName == null ? string.Empty : smsBaseInfo.UserName.Trim();

            string password =
                smsBaseInfo.Password == null ? string.Empty : smsBaseInfo.Password.Trim();

            if (string.IsNullOrWhiteSpace(username))
            {
                throw new InvalidOperationException(
                    "نام کاربری هیرو مشخص نشده است.");
            }

            if (string.IsNullOrWhiteSpace(password))
            {
                throw new InvalidOperationException(
                    "رمز عبور هیرو مشخص نشده است.");
            }

            HiroSmsCreditService creditService =
                new HiroSmsCreditService();

            // The panel address, where one is stored, is the credit service's URL.
            decimal? remainCredit =
                await creditService.GetCreditAsync(
                    username,
                    password,
                    smsBaseInfo.AddressPanel);

            // A null credit from the service is turned into an exception, so any value returned
            // comes from the service.
            if (!remainCredit.HasValue)
            {
                throw new InvalidOperationException(
                    "سرویس هیرو مقدار اعتبار برنگرداند.");
            }

            return remainCredit.Value;
        }
    }
}
