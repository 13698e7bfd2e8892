/*
 * Deletes or reads one provider setting, identified by the pair of provider id and setting key.
 * Both calls hand the pair and connection string straight to the shared dal field without
 * validation, so an empty or null key reaches the data layer as given.
 */
using System.Data;
using Peltavex.DataLayer.Communication;
using Peltavex.ViewModels.Communication;

namespace Peltavex.Business.Communication
{
    public partial class CommunicationProviderSettingBLL
    {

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
    }
}
