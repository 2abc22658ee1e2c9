// Stand-in for the editor framework: the 3D view and its engine manager (the renderer is not rebuilt: drawing calls draw nothing).
using System.Windows.Forms;
using CSharpFramework.Math;
using CSharpFramework.Shapes;

namespace CSharpFramework
{
  /// <summary>
  /// The engine's drawing calls that shapes make.
  /// </summary>
  public partial class IEngineManager
  {
    /// <summary>Draws a camera-facing sprite of the given texture at the position.</summary>
    public virtual void RenderSprite(Vector3F pos, string textureFile, uint color, float sizeX, float sizeY)
    {
    }
  }

  /// <summary>
  /// The view shapes render into: each repaint asks every scene shape to render itself, the
  /// selected one in selection mode.
  /// </summary>
  public partial class VisionViewBase : Panel
  {
    public IEngineManager EngineManager { get; set; } = new IEngineManager();

    ShapeBase _selectedShape;

    /// <summary>The shape rendered in selection mode; it hears OnSelected, the one before OnUnSelected.</summary>
    public ShapeBase SelectedShape
    {
      get { return _selectedShape; }
      set
      {
        if (value == _selectedShape)
          return;
        if (_selectedShape != null)
          _selectedShape.OnUnSelected();
        _selectedShape = value;
        if (value != null)
          value.OnSelected();
      }
    }

    public virtual void RenderCross(Vector3F pos, float size, uint color, float lineWidth)
    {
    }

    /// <summary>Renders all shapes of the scene.</summary>
    public void RenderScene()
    {
      foreach (ShapeBase shape in EditorManager.Scene.AllShapes)
        shape.RenderShape(this, shape == SelectedShape ? ShapeRenderMode.SELECTION : ShapeRenderMode.NORMAL);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      RenderScene();
    }
  }

  /// <summary>Colours of the drawing calls (ARGB).</summary>
  public static class VisionColors
  {
    public static readonly uint White = 0xFFFFFFFF;
    public static readonly uint Grey = 0xFF808080;
    public static readonly uint Red = 0xFFFF0000;

    /// <summary>The colour of the four components (0..255).</summary>
    public static uint RGBA(int r, int g, int b, int a)
    {
      return (uint)(a << 24 | r << 16 | g << 8 | b);
    }
  }
}
