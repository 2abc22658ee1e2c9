using System;
using CSharpFramework;
using CSharpFramework.Math;
using CSharpFramework.Shapes;
using static ManagedFramework.NativeMethods;

namespace ManagedFramework
{
  public partial class VisionVisibilityBuilder
  {
    /// <summary>
    /// Creates one native zone per visibility zone shape, around the shape's bounding box (a point without one), keeps
    /// it in m_pspTempZones and hands its pointer to the shape.
    /// </summary>
    unsafe void BuildNativeZones()
    {
      if (m_pspTempZones != null)
        VisibilityZonePtr_Delete(m_pspTempZones, 3);
      m_pspTempZones = VisibilityZonePtr_NewArray(VisibilityZones.Count);

      for (int i = 0; i < VisibilityZones.Count; i++)
      {
        VisibilityZoneShape pZone = (VisibilityZoneShape)VisibilityZones[i];
        BoundingBox bbox = new BoundingBox();
        if (pZone._engineInstance == null || !pZone._engineInstance.GetLocalBoundingBox(ref bbox))
          bbox.Set(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f);
        Vector3F pos = pZone.Position;
        VisVisibilityZone_cl* pNativeZone = VisVisibilityZone_cl_Create(pos.X + bbox.vMin.X, pos.Y + bbox.vMin.Y, pos.Z + bbox.vMin.Z,
                                                                         pos.X + bbox.vMax.X, pos.Y + bbox.vMax.Y, pos.Z + bbox.vMax.Z);
        VisibilityZonePtr_Set(m_pspTempZones + i, pNativeZone);
        pZone.NativeZonePointer = new IntPtr(pNativeZone);
      }
    }

    /// <summary>
    /// Lets the scene manager connect the zones and the view show the new visibility.
    /// </summary>
    unsafe void FinishVisibility()
    {
      IVisSceneManager_cl* pManager = IVisSceneManager_cl_GetGlobalManager();
      if (pManager != null)
        IVisSceneManager_cl_FinishVisibility(pManager);
      if (EditorManager.ActiveView != null)
        EditorManager.ActiveView.UpdateView(false);
    }
  }
}
