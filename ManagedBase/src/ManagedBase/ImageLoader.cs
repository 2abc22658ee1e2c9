using System;
using System.Linq;
using ManagedBase.LogManaged;

namespace ManagedBase
{
	////////////////////////////////////////////////////////////////////////////////////////
	// Class: ImageLoader
	////////////////////////////////////////////////////////////////////////////////////////
    public unsafe partial class ImageLoader
    {
        public ImageLoader() : base() { }
        ////////////////////////////////////////////////////////////////////////////////////////
		// Function: LoadImage
		//
		// Loads an image from a file.
		//
		// Parameters:
		//	filename - file name to load
		//	info - image information
		//
		// Returns:
		//	System.Drawing.Image - the image
		//
		public static System.Drawing.Image LoadImage(String filename, out String info)
		{
			// Passes -1 as the third argument; the overload taking that value is defined in
			// another part of this partial class.
			System.Drawing.Image image = LoadImage(filename, out info, -1);
			return image;
		}

		////////////////////////////////////////////////////////////////////////////////////////
		// Function: LoadAlphaMap
		//
		// Loads an image from a file, which is used as an alpha-map.
		//
		// Parameters:
		//	filename - file to load from
		//
		// Returns:
		//	System.Drawing.Image - the image
		//
		public static System.Drawing.Image LoadAlphaMap(String filename)
		{
			// Same pattern as LoadImage: the one-argument form always forwards -1 to the
			// two-argument overload.
			System.Drawing.Image image = LoadAlphaMap(filename, -1);
			return image;
		}

        //
		// Function: CopyFrameBuffer
		//
		// Copies the current frame buffer to an image.
		//
		// Returns:
		//	System.Drawing.Bitmap - the bitmap
		//
        public static System.Drawing.Bitmap CopyFrameBuffer()
		{
            System.Drawing.Bitmap image;
			// A zero texture handle is what selects the frame buffer here instead of a real
			// texture.
			IntPtr texture = new IntPtr(0);
            // CopyTexture is given the null handle built above; callers receive whatever bitmap it
            // produces for that case.
            image = CopyTexture(texture);
			return image;
		}
    }

}
