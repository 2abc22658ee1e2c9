using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using CSharpFramework;
using static ManagedFramework.NativeMethods;

namespace ManagedFramework
{
  /// <summary>
  /// The editor's engine manager: the engine renders into the window of the view that hands it
  /// its HWND. The editor program creates it as EditorManager.EngineManager.
  /// </summary>
  public class VisionEngineManager : IEngineManager
  {
    private nint m_hWnd;

    /// <summary>
    /// The window the engine renders into; 0 when the view is gone.
    /// </summary>
    public void SetHWND(nint hWnd)
    {
      m_hWnd = hWnd;
      VisionApp_SetHWND(hWnd);
    }

    /// <summary>
    /// Starts the engine; the active view gets the main camera and is told the new state.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public override unsafe bool InitEngine()
    {
      if (IsInitialized())
        return true;
      if (!VisionApp_InitEngine(m_hWnd))
        return false;
      base.InitEngine();

      VisionView view = EditorManager.ActiveView as VisionView;
      if (view != null)
      {
        view.m_pCamera = VisionApp_GetMainCamera();
        view.OnEngineInitStatusChanged(true);
      }
      return true;
    }

    public override unsafe void DeInitEngine()
    {
      if (!IsInitialized())
        return;
      VisionView view = EditorManager.ActiveView as VisionView;
      if (view != null)
      {
        view.m_pCamera = null;
        view.OnEngineInitStatusChanged(false);
      }
      VisionApp_DeInitEngine();
      base.DeInitEngine();
    }

    /// <summary>
    /// Rendering needs a running engine and a window to render into.
    /// </summary>
    public override bool IsRenderingAllowed
    {
      get { return IsInitialized() && m_hWnd != 0; }
    }

    public override void OnWindowSizeChanged()
    {
      if (IsInitialized())
        VisionApp_OnWindowSizeChanged();
    }

    /// <summary>
    /// Renders one engine frame, then the shapes draw into the view.
    /// </summary>
    public override void RenderScene(VisionViewBase view)
    {
      if (!IsRenderingAllowed)
        return;
      VisionApp_RenderFrame();
      base.RenderScene(view);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override bool ProcessWndMessage(Message m)
    {
      if (!IsInitialized())
        return false;
      return VisionApp_ProcessWndMessage(m.Msg, m.WParam, m.LParam);
    }

    /// <summary>
    /// Saves the shader assignment of the world geometry's surfaces; false if it was not saved.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool SaveWorldSurfaceShaderAssignment()
    {
      return VEditorManager_SaveWorldSurfaceShaderAssignment();
    }
  }
}
