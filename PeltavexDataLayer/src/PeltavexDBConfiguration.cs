using System.Data.Entity;
using System.Data.Entity.SqlServer;
using System.Data.SqlClient;

namespace Peltavex.DataLayer
{
    /// <summary>
    /// Registers the SQL Server provider for PeltavexDBEntities in code, as EF6 on .NET takes it:
    /// there is no machine.config listing it. EF finds this class beside the context.
    /// </summary>
    public class PeltavexDBConfiguration : DbConfiguration
    {
        public PeltavexDBConfiguration()
        {
            SetProviderFactory("System.Data.SqlClient", SqlClientFactory.Instance);
            SetProviderServices("System.Data.SqlClient", SqlProviderServices.Instance);
        }
    }
}
