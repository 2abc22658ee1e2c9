// Stand-in for the editor framework: the transform gizmo of a view (drag mode, origin, visibility).
using System;

namespace CSharpFramework.Shapes
{
  public enum ShapeDragMode
  {
    DRAG_NONE,
    MOVE,
    ROTATE,
    SCALE
  }

  public class GizmoChangedArgs : EventArgs
  {
    public GizmoChangedArgs(ShapeDragMode mode)
    {
      DragMode = mode;
    }

    public ShapeDragMode DragMode { get; private set; }
  }

  public abstract class GizmoBase
  {
    ShapeDragMode _dragMode = ShapeDragMode.DRAG_NONE;

    /// <summary>True if the gizmo rotates about the yaw axis only.</summary>
    protected bool _bAnyYawOnly;

    public event EventHandler<GizmoChangedArgs> GizmoChanged;

    public virtual ShapeDragMode DragMode
    {
      get { return _dragMode; }
      set { _dragMode = value; }
    }

    /// <summary>Shown when shapes are selected.</summary>
    public bool Visible { get; set; }

    public virtual void UpdateVisibleState()
    {
    }

    public virtual void OnShowGizmo(bool bShow)
    {
    }

    public virtual void SetOrigin(float x, float y, float z)
    {
    }

    protected void OnGizmoChanged(GizmoChangedArgs e)
    {
      GizmoChanged?.Invoke(this, e);
    }

    public virtual void Dispose()
    {
    }
  }
}
