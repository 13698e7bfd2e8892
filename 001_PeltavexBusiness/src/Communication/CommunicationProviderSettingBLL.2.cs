using System.Data;
using Peltavex.DataLayer.Communication;
using Peltavex.ViewModels.Communication;

namespace Peltavex.Business.Communication
{
    /// <summary>
    /// Business wrapper for per-provider key/value settings.
    /// </summary>
    public class CommunicationProviderSettingBLL
    {

        private readonly CommunicationProviderSettingDAL dal;

        public CommunicationProviderSettingBLL()
        {
            dal = new CommunicationProviderSettingDAL();
        }

        public void Save(
            CommunicationProviderSettingInfo info,
            bool isNew,
            string connectionString)
        {
            if (isNew)
            {
                dal.InsertCommunicationProviderSetting(
                    info,
                    connectionString);

                return;
            }

            dal.UpdateCommunicationProviderSetting(
                info,
                connectionString);
        }

        /// <summary>
        /// A setting is found by the provider id together with the setting key, not by a row id.
        /// </summary>
        public void Delete(
            int idCommunicationProvider,
            string settingKey,
            string connectionString)
        {
            dal.DeleteCommunicationProviderSetting(
                idCommunicationProvider,
                settingKey,
                connectionString);
        }

        /// <summary>
        /// Returns the whole setting record; GetSettingValue returns only its value.
        /// </summary>
        public CommunicationProviderSettingInfo GetSetting(
            int idCommunicationProvider,
            string settingKey,
            string connectionString)
        {
            return dal.GetCommunicationProviderSetting(
                idCommunicationProvider,
                settingKey,
                connectionString);
        }

        public DataTable GetSettingsByProvider(
            int idCommunicationProvider,
            string connectionString)
        {
            return dal.GetCommunicationProviderSettings(
                idCommunicationProvider,
                connectionString);
        }

        /// <summary>
        /// Callers must treat a null or blank result as a missing setting; the Kavenegar credit
        /// check throws in that case.
        /// </summary>
        public string GetSettingValue(
            int idCommunicationProvider,
            string settingKey,
            string connectionString)
        {
            return dal.GetSettingValue(
                idCommunicationProvider,
                settingKey,
                connectionString);
        }
    }
}
