// Stand-in for the editor framework: the 3D view's camera, projection, gizmo and update state, and the engine manager calls a view makes.
using System.Windows.Forms;
using CSharpFramework.Contexts;
using CSharpFramework.Math;
using CSharpFramework.Shapes;

namespace CSharpFramework
{
  public enum ProjectionMode_e
  {
    PERSPECTIVE,
    TOP,
    FRONT,
    RIGHT
  }

  public partial class IEngineManager
  {
    /// <summary>Flags of the scene object keys a property may reference.</summary>
    public enum ObjectKeyType_e
    {
      EntityKey = 1
    }

    bool _bInitialized;

    public virtual bool InitEngine()
    {
      _bInitialized = true;
      return true;
    }

    public virtual void DeInitEngine()
    {
      _bInitialized = false;
    }

    public virtual bool IsInitialized()
    {
      return _bInitialized;
    }

    /// <summary>True while the engine may render a frame.</summary>
    public virtual bool IsRenderingAllowed
    {
      get { return IsInitialized(); }
    }

    public virtual void OnWindowSizeChanged()
    {
    }

    /// <summary>Renders the scene into the view.</summary>
    public virtual void RenderScene(VisionViewBase view)
    {
      view.RenderScene();
    }

    /// <summary>True if the engine handled the window message.</summary>
    public virtual bool ProcessWndMessage(Message m)
    {
      return false;
    }
  }

  public partial class VisionViewBase
  {
    float _orthographicScale = 1.0f;
    ProjectionMode_e _projectionMode = ProjectionMode_e.PERSPECTIVE;

    /// <summary>The transform gizmo of this view.</summary>
    public GizmoBase Gizmo { get; set; }

    IMouseContext _currentContext = new CameraMoveContext();

    /// <summary>The mouse context that handles input in this view; the one set is activated, the one before deactivated.</summary>
    public IMouseContext CurrentContext
    {
      get { return _currentContext; }
      set
      {
        _currentContext.OnDeactivate();
        _currentContext = value;
        value.OnActivate(this);
      }
    }

    /// <summary>Set when the view needs to be rendered again.</summary>
    public bool Dirty { get; set; }

    /// <summary>Greater than zero while the editor runs its message loop.</summary>
    public int ModalLoopCounter { get; set; }

    /// <summary>Greater than zero while a resize is in progress; the engine is told the size when it drops to zero.</summary>
    public int ResizeLock { get; set; }

    public float OrthographicScale
    {
      get { return _orthographicScale; }
      set { _orthographicScale = value; }
    }

    public ProjectionMode_e ProjectionMode
    {
      get { return _projectionMode; }
      set { _projectionMode = value; }
    }

    public Vector3F CameraPosition { get; set; }

    /// <summary>Yaw, pitch and roll in degrees.</summary>
    public Vector3F CameraAngles { get; set; }

    public virtual void PerformResize()
    {
    }

    public virtual void OnEngineInitStatusChanged(bool bNewState)
    {
    }

    public virtual void UpdateViewRelatedParams()
    {
    }

    public virtual void RotateCamera(float fYawDelta, float fPitchDelta, float fRollDelta)
    {
    }

    public virtual void IncrementPreviewDistance(float fMouseDelta)
    {
    }

    public virtual void UpdateView(bool bImmediate)
    {
      Invalidate();
    }

    /// <summary>Wakes the editor's idle handler: the view is painted again.</summary>
    public void PostMessage(int msg, int wParam, int lParam, int time)
    {
      Invalidate();
    }
  }
}
