namespace Peltavex.Framework.Settings
{
    /// <summary>
    /// A setting's key and the value to store for it.
    /// </summary>
    public class SettingModel
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
