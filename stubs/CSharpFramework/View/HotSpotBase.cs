// Stand-in for the editor framework: a handle that a shape shows in the 3D view while selected and that the user drags (the renderer is not rebuilt: nothing is drawn).
using CSharpFramework.Shapes;

namespace CSharpFramework.View
{
  public abstract partial class HotSpotBase
  {
    /// <summary>How the view picks the handle under the mouse.</summary>
    public enum PickType
    {
      Circle,
      /// <summary>Picked where its bitmap is drawn.</summary>
      VISUAL
    }

    protected HotSpotBase(Shape3D owner, string bitmapFile, uint color, PickType pickType, float size)
    {
      Owner = owner;
      BitmapFile = bitmapFile;
      Color = color;
      Pick = pickType;
      Size = size;
    }

    /// <summary>The shape the handle belongs to.</summary>
    public Shape3D Owner { get; private set; }

    public string BitmapFile { get; private set; }

    public uint Color { get; set; }

    public PickType Pick { get; private set; }

    public float Size { get; private set; }

    public string ToolTipText { get; set; }

    /// <summary>Releases the handle's engine resources (none in the stand-in); the view no longer shows it.</summary>
    public virtual void Remove()
    {
    }
  }

  /// <summary>The handles the view shows.</summary>
  public class HotSpotCollection : System.Collections.Generic.List<HotSpotBase>
  {
  }
}
