/*
 * Builds native previews for texture resources and holds the keyboard shortcut used to save
 * resource thumbnails.
 */
using System.Windows.Forms;
using System.Drawing.Imaging;
using CSharpFramework;
using CSharpFramework.Actions;
using CSharpFramework.Scene;
using CSharpFramework.Helper;
using CSharpFramework.Math;
using CSharpFramework.View;
using CSharpFramework.Objects;
using CSharpFramework.Dialogs;
using CSharpFramework.Controls;
using CSharpFramework.Serialization;
using ManagedFramework;

namespace ManagedFramework
{
	public class ResourcePreviewFactory
	{
		private static unsafe IVResourcePreview*  CreatePreview_Texture(VTextureObject*pTexture)
		{
			// create the proper preview:
			if (pTexture->bIsTexture2D==1)
			{
                // Only 2D textures get a preview, allocated with the engine allocator and
                // initialized in place; other textures or a failed allocation return null.
                VTexture2DPreview*pPreview=(VTexture2DPreview*)Vision.Runtime.Manager.VBaseAlloc(sizeof(VTexture2DPreview));
                if (pPreview!=null)
				    return (IVResourcePreview*)Vision.Runtime.Manager.VTexture2DPreview_Init(pPreview, (VManagedResource*)pTexture);
			}
			return null;
		}

		private static SaveResourceThumbnailShortCut _shortcut = null;


		public static SaveResourceThumbnailShortCut ThumbnailShortcut
		{
			get 
			{
				// use CTRL+T as default
				if (_shortcut==null)
					_shortcut = new SaveResourceThumbnailShortCut(Shortcut.CtrlT);
				return _shortcut;
			}
		}
	}
}
