// Stand-in for the editor framework: rays from the view into the scene and traces along them (the renderer is not rebuilt: the scene's floor is the plane z = 0 under the stand-in's top view).
using CSharpFramework.Math;

namespace CSharpFramework
{
  public partial class IEngineManager
  {
    /// <summary>
    /// The ray under the view pixel: the stand-in's view looks straight down on the XY plane
    /// (see VisionViewBase.Project2D), so the ray runs vertically through the camera height,
    /// fMaxDistance long, half of it above the camera.
    /// </summary>
    public virtual void GetRayAtScreenPos(out Vector3F rayStart, out Vector3F rayEnd, int x, int y, float fMaxDistance)
    {
      VisionViewBase view = EditorManager.ActiveView;
      Vector3F camera = view != null ? view.CameraPosition : Vector3F.Zero;
      float fScale = view != null ? view.OrthographicScale : 1.0f;
      float fX = view != null ? camera.X + (x - view.Width * 0.5f) * fScale : x;
      float fY = view != null ? camera.Y - (y - view.Height * 0.5f) * fScale : y;
      rayStart = new Vector3F(fX, fY, camera.Z + fMaxDistance * 0.5f);
      rayEnd = new Vector3F(fX, fY, camera.Z - fMaxDistance * 0.5f);
    }

    /// <summary>Where the segment from rayStart to rayEnd first meets the scene's floor (z = 0); false if it does not.</summary>
    public virtual bool GetTraceHit(Vector3F rayStart, Vector3F rayEnd, ref Vector3F hitPoint)
    {
      if ((rayStart.Z > 0) == (rayEnd.Z > 0) && rayStart.Z != 0)
        return false;
      float t = rayStart.Z == rayEnd.Z ? 0.0f : rayStart.Z / (rayStart.Z - rayEnd.Z);
      hitPoint = rayStart + (rayEnd - rayStart) * t;
      return true;
    }
  }
}
