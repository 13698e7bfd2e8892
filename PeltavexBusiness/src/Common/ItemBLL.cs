/*
 * Returns LookupItem lists from ItemDAL, passing itemFound and the connection string through
 * unchanged.
 */
using System.Collections.Generic;
using Peltavex.DataLayer.Common;
using Peltavex.ViewModels.Common;

namespace Peltavex.Business.Common
{
    public class ItemBLL
    {
        private readonly ItemDAL dal = new ItemDAL();


        public List<LookupItem> GetItems(int itemFound,string connectionString)
        {
            return dal.GetItems(itemFound, connectionString);
        }
    }
}
