using System.Collections.Generic;

namespace Peltavex.Framework.Settings
{
    /// <summary>
    /// Declares one setting: its key, how it is shown and edited, its default value and, for a
    /// combo editor, the values offered with their captions.
    /// </summary>
    public class SettingDefinition
    {
        public SettingDefinition(string key)
        {
            Key = key;
        }

        public string Key { get; private set; }

        public string Caption { get; set; }

        public string Category { get; set; }

        public SettingEditorType EditorType { get; set; }

        public string DefaultValue { get; set; }

        public List<KeyValuePair<string, string>> Items { get; } = new List<KeyValuePair<string, string>>();

        public SettingDefinition AddItem(string value, string caption)
        {
            Items.Add(new KeyValuePair<string, string>(value, caption));
            return this;
        }
    }
}
