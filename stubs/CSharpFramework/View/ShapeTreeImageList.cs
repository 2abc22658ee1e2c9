// Stand-in for the editor framework: the image list of shape icons.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CSharpFramework.View
{
  public class ShapeTreeImageList
  {
    readonly Dictionary<string, int> _indices = new Dictionary<string, int>();

    public ShapeTreeImageList()
    {
      ImageList = new ImageList();
      ImageList.ColorDepth = ColorDepth.Depth32Bit;
      ImageList.ImageSize = new Size(16, 16);
    }

    public ImageList ImageList { get; private set; }

    /// <summary>
    /// Adds the bitmap file once and returns its index; -1 if the file is missing.
    /// </summary>
    public int AddBitmap(string filename, Color transparentColor)
    {
      string key = Path.GetFullPath(filename.Replace('\\', Path.DirectorySeparatorChar));
      int index;
      if (_indices.TryGetValue(key, out index))
        return index;
      if (!File.Exists(key))
        return -1;
      using (Bitmap bitmap = new Bitmap(key))
      {
        Bitmap copy = new Bitmap(bitmap);
        copy.MakeTransparent(transparentColor);
        ImageList.Images.Add(copy);
      }
      index = ImageList.Images.Count - 1;
      _indices[key] = index;
      return index;
    }
  }
}
