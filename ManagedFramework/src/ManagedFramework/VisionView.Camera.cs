using CSharpFramework;
using CSharpFramework.Math;
using static ManagedFramework.NativeMethods;

namespace ManagedFramework
{
  public partial class VisionView
  {
    /// <summary>
    /// Takes the camera entity's position and orientation into the view; in perspective mode they
    /// are also kept, to return to after an orthographic mode.
    /// </summary>
    unsafe void UpdateCameraTransform(ProjectionMode_e eMode)
    {
      if (m_pCamera == null)
        return;

      hkvVec3 pos = VisObject3D_cl_GetPosition((VisObject3D_cl*)m_pCamera);
      hkvVec3 ori = VisObject3D_cl_GetOrientation((VisObject3D_cl*)m_pCamera);
      CameraPosition = new Vector3F(pos.x, pos.y, pos.z);
      CameraAngles = new Vector3F(ori.x, ori.y, ori.z);
      if (eMode == ProjectionMode_e.PERSPECTIVE)
      {
        m_cachedPerspectivePosition = CameraPosition;
        m_cachedPerspectiveOrientation = CameraAngles;
      }
      UpdateView(false);
    }
  }
}
