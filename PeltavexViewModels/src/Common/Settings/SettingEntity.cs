/*
 * One setting, stored as a key and value pair of strings.
 */
namespace Peltavex.ViewModels.Common.Settings
{
    public class SettingEntity
    {
        public string SettingKey { get; set; }
        public string SettingValue { get; set; }
    }
}
