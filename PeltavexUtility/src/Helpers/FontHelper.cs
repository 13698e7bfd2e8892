/*
 * Turns stored font text into GDI+ objects. BuildFont combines a name, a point size and a style
 * word into a Font, and GetColor parses colour text; each falls back to fixed defaults on empty or
 * bad input.
 */
using System.Drawing;

namespace Peltavex.Utility.Helpers
{
    public static class FontHelper
    {
        public static Font BuildFont(string name, double size, string type)
        {
            // An empty name falls back to Segoe UI, and a size of 0 or less falls back to 10
            // points.
            return new Font(
                string.IsNullOrEmpty(name) ? "Segoe UI" : name,
                (float)(size <= 0 ? 10 : size),
                GetFontStyle(type),
                GraphicsUnit.Point);
        }

        public static FontStyle GetFontStyle(string type)
        {
            if (string.IsNullOrEmpty(type))
                return FontStyle.Regular;

            // Matching is exact and case-sensitive, so "bold" falls to the default case and gives
            // Regular.
            switch (type)
            {
                case "Bold":
                    return FontStyle.Bold;

                case "Italic":
                    return FontStyle.Italic;

                case "BoldItalic":
                    return FontStyle.Bold | FontStyle.Italic;

                default:
                    return FontStyle.Regular;
            }
        }


        public static Color GetColor(string color)
        {
            if (string.IsNullOrEmpty(color))
                return Color.Black;

            try
            {
                // FromHtml accepts forms such as "#FF0000" or a known colour name; it throws on
                // text it cannot parse, and black is returned in that case.
                return ColorTranslator.FromHtml(color);
            }
            catch
            {
                return Color.Black;
            }
        }
    }
}
