/*
 * Reads and saves the SMS setting record through SmsSettingDAL with the same argument checks as
 * SmsBaseBLL. Both methods require a connection string, and saving also requires a non-null info.
 */
using System;
using Peltavex.DataLayer.Communication;
using Peltavex.ViewModels.Communication;

namespace Peltavex.Business.Communication
{
    public class SmsSettingBLL
    {
        private readonly SmsSettingDAL dal;

        public SmsSettingBLL()
        {
            dal = new SmsSettingDAL();
        }

        public SmsSettingInfo GetSmsSetting(string connectionString)
        {
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                throw new ArgumentException(
                    "ConnectionString is required.",
                    "connectionString");
            }

            return dal.GetSmsSetting(connectionString);
        }

        /// <summary>
        /// The info check runs before the connection string check, so with both missing the caller
        /// gets ArgumentNullException for info.
        /// </summary>
        public void SaveSmsSetting(
            SmsSettingInfo info,
            string connectionString)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            if (string.IsNullOrWhiteSpace(connectionString))
            {
                throw new ArgumentException(
                    "ConnectionString is required.",
                    "connectionString");
            }

            dal.SaveSmsSetting(info, connectionString);
        }
    }
}
