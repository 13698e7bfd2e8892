/*
 * Maps a category index to one of six fixed colours, cycling through them so that index 7 gets the
 * second colour (7 % 6 = 1).
 */
using System.Drawing;

namespace Peltavex.Utility.UI
{
    public static class CategoryColorHelper
    {
        private static readonly Color[] CategoryColors =
{
    Color.FromArgb(255, 111, 97),
    Color.FromArgb(97, 175, 239),
    Color.FromArgb(152, 195, 121),
    Color.FromArgb(229, 192, 123),
    Color.FromArgb(198, 120, 221),
    Color.FromArgb(224, 108, 117)


};
        /// <summary>
        /// The index must not be negative, since C# gives a negative remainder that falls outside
        /// the array.
        /// </summary>
        public static Color GetColorByIndex(int index)
        {
            return CategoryColors[index % CategoryColors.Length];
        }
    }

}
