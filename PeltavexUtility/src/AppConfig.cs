/*
 * Process-wide connection string, null until some caller assigns it.
 */
namespace Peltavex.Utility
{
    public static class AppConfig
    {
        public static string StrConnection { get; set; }
    }
}
