// Stand-in for the native engine: ImageLoader's engine calls; files load through System.Drawing, there is no renderer to copy textures from.
using System;
using System.Drawing;
using System.IO;

namespace ManagedBase
{
    public unsafe partial class ImageLoader
    {
        /// <summary>
        /// Loads the file's image (iMipLevel -1: the full image; System.Drawing files have no other
        /// level). info gets the size and pixel format.
        /// </summary>
        public static Image LoadImage(String filename, out String info, int iMipLevel)
        {
            Image image = new Bitmap(new MemoryStream(File.ReadAllBytes(filename)));
            info = string.Format("{0}x{1} {2}", image.Width, image.Height, image.PixelFormat);
            return image;
        }

        public static Image LoadAlphaMap(String filename, int iMipLevel)
        {
            String info;
            return LoadImage(filename, out info, iMipLevel);
        }

        /// <summary>No renderer stands behind the stand-in: there is no texture or frame buffer to copy.</summary>
        public static Bitmap CopyTexture(IntPtr texture)
        {
            return null;
        }
    }
}
