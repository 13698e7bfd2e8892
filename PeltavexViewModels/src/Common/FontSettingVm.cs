/*
 * Font name, size, color and style, with color and style kept as text.
 */
namespace Peltavex.ViewModels.Common
{
    public class FontSettingVm
    {
        public string NameFont { get; set; }
        public float SizeFont { get; set; }
        public string ColorFont { get; set; }
        public string TypeFont { get; set; }
    }
}
