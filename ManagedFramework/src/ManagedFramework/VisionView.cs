/*
 * Hosts the engine's render window in a Windows Forms control. The constructor creates the gizmo,
 * takes the editor's engine manager and hands it this control's window handle, which
 * DestructorCode clears again on dispose. Rendering is deferred: UpdateView either draws at once
 * or marks the view dirty. A 20 ms timer then draws dirty views, or draws on every tick while the
 * editor mode is non-zero, provided the modal loop counter is at least 1. Window messages for this
 * control go to the engine manager first.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using CSharpFramework;
using CSharpFramework.DockSite;
using CSharpFramework.Visitors;
using CSharpFramework.View;
using CSharpFramework.Math;
using static ManagedFramework.NativeMethods;

namespace ManagedFramework
{
  /// <summary>
  /// Summary description for VisionView.
  /// </summary>
  public partial class VisionView : CSharpFramework.VisionViewBase
  {
    private System.Windows.Forms.Timer ViewUpdateTimer;
    private System.ComponentModel.IContainer components;

    public unsafe VisionView()
    {
      VisionGizmo pGizmo = null;
      VisionEngineManager defaultEngineManager = null;
      bool bRes = false;
      try
      {
        // create and setup the gizmo
        InitializeComponent();

        pGizmo = new VisionGizmo();
        Gizmo = pGizmo;
        m_pCamera = null;
        CurrentSceneExtents = null;

        defaultEngineManager = (VisionEngineManager)EditorManager.EngineManager;
        EngineManager = defaultEngineManager;
        // Reading Handle creates the window if it does not exist yet, so the engine manager
        // receives a real handle here.
        IntPtr hWnd = this.Handle;
        defaultEngineManager.SetHWND(hWnd);

        bRes = true;
      }
      finally
      {
        // If anything above throws, the control is disposed before the exception leaves the
        // constructor.
        if (!bRes) base.Dispose(true);
      }
    }

    unsafe void DestructorCode()
    {
      VisionEngineManager defaultEngineManager = null;
      defaultEngineManager = (VisionEngineManager)EditorManager.EngineManager;
      // Uses the editor's current engine manager rather than the EngineManager property, and
      // passes 0 to detach the window.
      defaultEngineManager.SetHWND(0);
    }

    protected override void OnResize(System.EventArgs e)
    {
      base.OnResize(e);

      PerformResize();
      UpdateViewRelatedParams();
    }

    public override void PerformResize()
    {
      base.PerformResize();

      // While ResizeLock is non-zero, the engine is not told about the size change.
      if ((EngineManager != null) && (ResizeLock==0))
        EngineManager.OnWindowSizeChanged();
    }

    public override void OnEngineInitStatusChanged([MarshalAs(UnmanagedType.U1)] bool bNewState)
    {
      base.OnEngineInitStatusChanged(bNewState);
      if (bNewState)
      {
        this.UpdateViewRelatedParams();
      }
    }


    public override void UpdateViewRelatedParams()
    {
      OrthographicScale = OrthographicScale; // resets the scale in case resized
      // Both self-assignments rerun the property setters, so values that depend on the window size
      // are refreshed.
      ProjectionMode = ProjectionMode;  
    }

    public override unsafe void RotateCamera(float fYawDelta, float fPitchDelta, float fRollDelta)
    {
      if (m_pCamera == null)
        return;

      // Does nothing until a camera entity is set. The rotation is applied natively, then the
      // camera transform is rebuilt for the current projection mode.
      VisObject3D_cl_IncMouseMoveDeltaXYZ((VisObject3D_cl*)m_pCamera, fYawDelta, fPitchDelta, fRollDelta);
      UpdateCameraTransform(ProjectionMode);
    }

    public override void IncrementPreviewDistance(float fMouseDelta)
    {
      vdistHandlerBase_cl_SetDistance(fMouseDelta);
      // Passing false only marks the view dirty; the timer renders it later.
      UpdateView(false);
    }

    // use this method to refresh the view.
    public override void UpdateView([MarshalAs(UnmanagedType.U1)] bool bImmediate)
    {
      // Immediate rendering needs an engine manager that allows rendering. Every other case only
      // sets Dirty, which the timer picks up.
      if (bImmediate && EngineManager!=null && EngineManager.IsRenderingAllowed)
      {
        Dirty = false;
        EngineManager.RenderScene(this);
      }
      else
        Dirty = true;
    }

    protected override void WndProc(ref System.Windows.Forms.Message m)
    {
      IntPtr pHwnd = this.Handle;
      // Messages for other handles, and messages the engine manager does not handle, fall through
      // to the base procedure.
      if (m.HWnd != pHwnd || !(EngineManager.ProcessWndMessage(m)))
        base.WndProc(ref m);
    }

    #region Component Designer generated code


    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.ViewUpdateTimer = new System.Windows.Forms.Timer(this.components);
      // 
      // ViewUpdateTimer
      // 
      this.ViewUpdateTimer.Enabled = true;
      this.ViewUpdateTimer.Interval = 20;
      this.ViewUpdateTimer.Tick += new System.EventHandler(this.ViewUpdateTimer_Tick);
      // 
      // VisionView
      // 
      this.Name = "VisionView";

    }
    #endregion

    private unsafe void ViewUpdateTimer_Tick(object sender, System.EventArgs e)
    {
      // poll the current context
      if (CurrentContext != null && CurrentContext.WantsViewUpdate())
      {
        Dirty = true;
      }

      // Example: with Dirty false, EditorMode 0 and ModalLoopCounter 1, nothing is rendered. The
      // same state with EditorMode 1 renders on every tick, about 50 times a second at the 20 ms
      // interval.
      if ((Dirty || (int)EditorManager.EditorMode > 0) && ModalLoopCounter >= 1)
      {
        // update the view
        UpdateView(true);
        return;
      }

      // Notify the idle handler to fetch the next
      // message from the Windows message queue.
      PostMessage(0, 0, 0, 0);
    }

    // data members
    public unsafe VisBaseEntity_cl* m_pCamera;

    public CSharpFramework.Math.Vector3F m_cachedPerspectivePosition;
    public CSharpFramework.Math.Vector3F m_cachedPerspectiveOrientation;
    public CSharpFramework.Math.Vector3F m_cachedFocusPoint;

    public BoundingBox CurrentSceneExtents = null;


    // IDisposable handling override
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      // Only an explicit dispose clears the engine's window handle; the finalizer path goes
      // straight to the base.
      if (disposing)
      {
        try
        {
          // Invoke the destructor code.
          DestructorCode();
        }
        // need a finally in case it a destructor call corrupted state
        finally
        {
          // Invoke the base class dispose method
          base.Dispose(true);
        }
      }
      else
      {
        base.Dispose(false);
      }
    }
  }
}
