/*
 * Reads and saves the SMS panel base record through SmsBaseDAL. Arguments are checked first, so
 * bad input fails with an argument exception before reaching the data layer.
 */
using System;
using Peltavex.DataLayer.Communication;
using Peltavex.ViewModels.Communication;

namespace Peltavex.Business.Communication
{
    public class SmsBaseBLL
    {
        private readonly SmsBaseDAL dal;

        public SmsBaseBLL()
        {
            dal = new SmsBaseDAL();
        }

        /// <summary>
        /// A null, empty or whitespace connection string throws ArgumentException. A null result
        /// from the data layer is passed to the caller, which HiroAccountService checks for.
        /// </summary>
        public SmsBaseInfo GetSmsBase(string connectionString)
        {
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                throw new ArgumentException(
                    "ConnectionString is required.",
                    "connectionString");
            }

            return dal.GetSmsBase(connectionString);
        }

        public void SaveSmsBase(
            SmsBaseInfo info,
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

            dal.SaveSmsBase(info, connectionString);
        }
    }
}
