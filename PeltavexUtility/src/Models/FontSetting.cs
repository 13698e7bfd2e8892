/*
 * Plain holder of a font's name, size, style text and colour text, with no defaults.
 */
namespace Peltavex.Utility.Models
{
    public class FontSetting
    {
        public string NameFont { get; set; }
        public double SizeFont { get; set; }
        public string TypeFont { get; set; }
        public string ColorFont { get; set; }
    }
}
