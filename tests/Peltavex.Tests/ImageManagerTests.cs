/*
 * Loads a bitmap into ImageManager and checks that GetBytes returns JPEG data no wider or taller
 * than 800 pixels.
 */
using System.Drawing;
using System.IO;
using Peltavex.Utility;
using Xunit;

namespace Peltavex.Tests
{
    // Job 32: a held picture comes back as JPEG bytes whose longer side is at most 800 pixels.
    public class ImageManagerTests
    {
        /// <summary>
        /// A 1600 by 1200 picture halves to 800 by 600, which keeps its shape. A 300 by 200 picture
        /// is already inside the limit and keeps its size.
        /// </summary>
        [Theory]
        [InlineData(1600, 1200, 800, 600)]
        [InlineData(300, 200, 300, 200)]
        public void GetBytesGivesJpegWithinTheSizeLimit(int width, int height, int expectedWidth, int expectedHeight)
        {
            var manager = new ImageManager();
            // The bitmap is disposed before GetBytes runs, so the test expects Load to keep
            // whatever it needs from the picture.
            using (var picture = new Bitmap(width, height))
            {
                manager.Load(picture);
            }

            byte[] bytes = manager.GetBytes();

            using (var ms = new MemoryStream(bytes))
            using (var result = Image.FromStream(ms))
            {
                Assert.Equal(System.Drawing.Imaging.ImageFormat.Jpeg, result.RawFormat);
                Assert.Equal(expectedWidth, result.Width);
                Assert.Equal(expectedHeight, result.Height);
            }
        }
    }
}
