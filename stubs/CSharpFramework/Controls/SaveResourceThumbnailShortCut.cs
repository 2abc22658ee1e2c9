// Stand-in for the editor framework: the key that saves a thumbnail of the resource shown in a preview.
using System.Windows.Forms;

namespace CSharpFramework.Controls
{
  public class SaveResourceThumbnailShortCut
  {
    public SaveResourceThumbnailShortCut(Shortcut shortcut)
    {
      Shortcut = shortcut;
    }

    public Shortcut Shortcut { get; set; }
  }
}
