/*
 * Image constants; MaxImageSize caps the width and height of GetBytes output.
 */
namespace Peltavex.Utility
{
    public static class ImageSettings
    {
        public const int MaxImageSize = 800;
        public const long JpegQuality = 85L;
    }
}
