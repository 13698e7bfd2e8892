/*
 * Holds one global, settable connection string shared through a static property.
 */
namespace Peltavex.DataLayer.Common
{
    public static class DbConfig
    {
        public static string ConnectionString { get; set; }
    }
}
