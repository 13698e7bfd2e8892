/*
 * Saves and loads settings through SettingDAL. Both calls are scoped by the saleMali and
 * valCodeSoft values that the caller supplies.
 */
using System.Collections.Generic;
using Peltavex.DataLayer.Common.Settings;
using Peltavex.Framework.Settings;
using Peltavex.ViewModels.Common.Settings;

namespace Peltavex.Business.Common.Settings
{
    public class SettingBLL
    {
        private readonly SettingDAL dal = new SettingDAL();

        public void Save(SettingModel model ,int saleMali ,int valCodeSoft,string userName,string connectionString)
        {
            // Only Key and Value are copied from the model into the entity; the scope values and
            // the user name travel to the DAL as separate arguments.
            var entity = new SettingEntity
            {
                SettingKey = model.Key,
                SettingValue = model.Value
            };

            dal.Save(entity,saleMali, valCodeSoft,userName ,connectionString);
        }


        public List<SettingEntity> Load(int saleMali ,int valCodeSoft,string connectionString)
        {
            return dal.Load(saleMali,valCodeSoft,connectionString);
        }
    }
}
