/*
 * Kinds of editor for a setting, numbered 0 to 3, so Text is the default value.
 */
namespace Peltavex.Framework.Settings
{
    public enum SettingEditorType
    {
        Text,
        Check,
        Combo,
        Number
    }
}
