/*
 * Keeps one private bitmap copy of a picture, loaded either from an Image or from encoded bytes,
 * and hands out copies or JPEG bytes. Each load disposes the previous bitmap before replacing it,
 * and null or empty input clears it. GetBytes shrinks the picture to fit
 * ImageSettings.MaxImageSize before encoding.
 */
using System;
using System.Drawing;
using System.IO;

namespace Peltavex.Utility
{
    public class ImageManager
    {
        private Image _image;

        /// <summary>
        /// Exposes the held instance itself, which a later Load or Clear disposes; GetImage returns
        /// an independent copy instead.
        /// </summary>
        public Image Image => _image;

        public bool HasImage => _image != null;

        public void Clear()
        {
            _image?.Dispose();
            _image = null;
        }

        public void Load(Image image)
        {
            if (image == null)
            {
                // A null image disposes and drops the previous one.
                Clear();
                return;
            }

            _image?.Dispose();
            _image = new Bitmap(image);
        }

        public void Load(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
            {
                Clear();
                return;
            }

            // GDI+ needs the source stream to stay alive for an Image read from it, so the decoded
            // picture is copied into a new Bitmap before the stream and decoded image are
            // disposed.
            using (var ms = new MemoryStream(bytes))
            using (var decoded = Image.FromStream(ms))
            {
                _image?.Dispose();
                _image = new Bitmap(decoded);
            }
        }

        public Image GetImage()
        {
            if (_image == null)
                return null;

            // The caller owns the returned copy and must dispose it.
            return new Bitmap(_image);
        }

        public byte[] GetBytes()
        {
            if (_image == null)
                return null;

            using (MemoryStream ms = new MemoryStream())
            using (Image resized = ResizeImage(_image, ImageSettings.MaxImageSize))
            {
                resized.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }

        private Image ResizeImage(Image image, int maxSize)
        {
            if (image == null)
                return null;

            if (image.Width <= maxSize && image.Height <= maxSize)
                return (Image)image.Clone();

            // Taking the smaller scale keeps the aspect ratio: 1600x1200 with maxSize 800 gives
            // min(0.5, 0.667) = 0.5, so the result is 800x600.
            double ratio = Math.Min((double)maxSize / image.Width, (double)maxSize / image.Height);

            int newWidth = (int)(image.Width * ratio);
            int newHeight = (int)(image.Height * ratio);

            Bitmap result = new Bitmap(newWidth, newHeight);

            using (Graphics g = Graphics.FromImage(result))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.DrawImage(image, 0, 0, newWidth, newHeight);
            }

            return result;
        }
    }
}
