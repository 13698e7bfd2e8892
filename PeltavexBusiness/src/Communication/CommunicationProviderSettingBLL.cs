/*
 * Business layer for provider settings, passing saves, deletes and reads to
 * CommunicationProviderSettingDAL. GetSettingsDictionary flattens a provider's settings into a
 * case-insensitive key/value map. CommunicationConfigurationBLL places that map in the resolved
 * configuration. CommunicationProviderFactory then reads keys such as ApiKey, Token and
 * TimeoutSeconds from it.
 */
using System.Collections.Generic;
using System.Data;
using Peltavex.DataLayer.Communication;
using Peltavex.ViewModels.Communication;

namespace Peltavex.Business.Communication
{
    public partial class CommunicationProviderSettingBLL
    {
        private readonly CommunicationProviderSettingDAL dal;

        public CommunicationProviderSettingBLL()
        {
            dal = new CommunicationProviderSettingDAL();
        }

        /// <summary>
        /// No validation happens; isNew alone picks insert or update.
        /// </summary>
        public void Save(CommunicationProviderSettingInfo info, bool isNew, string connectionString)
        {
            if (isNew)
            {
                dal.InsertCommunicationProviderSetting(info, connectionString);
                return;
            }

            dal.UpdateCommunicationProviderSetting(info, connectionString);
        }

        public void Delete(long id, string connectionString)
        {
            dal.DeleteCommunicationProviderSetting(id, connectionString);
        }

        public CommunicationProviderSettingInfo GetCommunicationProviderSetting(long id, string connectionString)
        {
            return dal.GetCommunicationProviderSetting(id, connectionString);
        }

        public List<CommunicationProviderSettingInfo> GetSettingsByProvider(int idCommunicationProvider, string connectionString)
        {
            return dal.GetSettingsByProvider(idCommunicationProvider, connectionString);
        }

        /// <summary>
        /// Reads one value directly from the data layer, so the key trimming and last-wins rules of
        /// GetSettingsDictionary are not applied here.
        /// </summary>
        public string GetSettingValue(int idCommunicationProvider, string settingKey, string connectionString)
        {
            return dal.GetSettingValue(idCommunicationProvider, settingKey, connectionString);
        }

        public DataTable GetCommunicationProviderSettings(int idCommunicationProvider, string connectionString)
        {
            return dal.GetCommunicationProviderSettings(idCommunicationProvider, connectionString);
        }

        public Dictionary<string, string> GetSettingsDictionary(int idCommunicationProvider, string connectionString)
        {
            List<CommunicationProviderSettingInfo> settings = dal.GetSettingsByProvider(idCommunicationProvider, connectionString);
            // Keys compare ignoring case, so "apikey" and "ApiKey" land in the same entry.
            Dictionary<string, string> dictionary = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);

            foreach (CommunicationProviderSettingInfo setting in settings)
            {
                // Rows with a blank key are skipped, and keys are trimmed while values are stored
                // as they are. A duplicate key keeps the last row's value in list order, so
                // ApiKey=a followed by apikey=b leaves b.
                if (!string.IsNullOrWhiteSpace(setting.SettingKey))
                    dictionary[setting.SettingKey.Trim()] = setting.SettingValue;
            }

            return dictionary;
        }

        public DataTable GetAllCommunicationProviderSettings(string connectionString)
        {
            return dal.GetAllCommunicationProviderSettings(connectionString);
        }
    }
}
