using System.Linq;
using System.Runtime.InteropServices;

namespace ManagedFramework
{
  /// <summary>
  /// This class can be used to visualize the scene from the top like in a mini-map
  /// </summary>
  public class EnginePickingHelper
  {
    public unsafe VisScreenMask_cl* m_pMask;
    public bool m_bPixelSize;
    public float m_fTexSizeX;
    public float m_fTexSizeY;
    public float m_fZoomX;
    public float m_fZoomY;
    public float m_fOfsX;
    public float m_fOfsY;
    public float m_fWantedZoom;

    /// <summary>
    /// Fits the overview into a texture of at most 512 pixels a side. Zoom and offset are reset
    /// first, so nothing from an earlier call carries over.
    /// </summary>
    public unsafe void Helper_SetVisibleRect(float u0, float v0, float u1, float v1)
    {
      float MAX_SIZE = 512.0f;      // maximum supported engine texture size across all platforms

      m_fZoomY = 1.0f;
      m_fZoomX = 1.0f;
      m_fOfsY = 0.0f;
      m_fOfsX = 0.0f;

      // reset
      m_pMask->ResetUV(0.0f, 0.0f, m_fTexSizeX, m_fTexSizeY);

      // don't clip, just set the texture size
      if (m_fTexSizeX <= MAX_SIZE && m_fTexSizeY <= MAX_SIZE)
      {
        m_pMask->SetSize(m_fTexSizeX,m_fTexSizeY);
        return;
      }

      // Scaled mode halves both sides together, which keeps the aspect ratio. For example,
      // 2000x1000 becomes 1000x500 and then 500x250, with a zoom of 0.25.
      if (!m_bPixelSize)
      {
        // halve the texture until it fits
        float TexX = m_fTexSizeX;
        float TexY = m_fTexSizeY;
        // The loop ends only for a positive, finite size. NaN would also end it, because
        // comparisons with NaN are false.
        while (TexX > MAX_SIZE || TexY > MAX_SIZE)
        {
          TexX = TexX * 0.5f;
          TexY = TexY * 0.5f;
          m_fZoomX *= 0.5f;
          m_fZoomY *= 0.5f;
        }
        m_pMask->SetSize(TexX,TexY);
        return;
      }

      // clipped window
      // get the wanted portion of the scene in texture space
      // force a square rectangle
      float Size = MAX_SIZE / m_fWantedZoom;
      float u = (u0 + u1) * 0.5f * m_fTexSizeX;
      float v = (v0 + v1) * 0.5f * m_fTexSizeY;

      float Ofsu, Ofsv, u2, v2;
      // The window is clamped only at the low edge, so u2 and v2 can run past the texture size.
      Ofsu = vMath.Max(u - Size * 0.5f, 0.0f);
      Ofsv = vMath.Max(v - Size * 0.5f, 0.0f);
      u2 = Ofsu + Size;
      v2 = Ofsv + Size;

      // clip texture space rectangle already here.
      m_fOfsX = Ofsu / m_fTexSizeX;
      m_fOfsY = Ofsv / m_fTexSizeY;
      m_fZoomY = m_fWantedZoom;
      m_fZoomX = m_fWantedZoom;
      m_pMask->SetSize(MAX_SIZE, MAX_SIZE);
      m_pMask->ResetUV(Ofsu, Ofsv, u2, v2);  
    }

    /// <summary>
    /// The mask pointer starts as null, so it must be assigned before Helper_SetVisibleRect, which
    /// dereferences it without checking.
    /// </summary>
    public unsafe EnginePickingHelper()
    {
      m_bPixelSize = false;
      m_pMask = null;
      m_fZoomY = 1.0f;
      m_fZoomX = 1.0f;
      m_fTexSizeY = 1.0f;
      m_fTexSizeX = 1.0f;
      m_fOfsY = 0.0f;
      m_fOfsX = 0.0f;
      m_fWantedZoom = 1.0f;
    }

    /// <summary>
    /// Calling DeInit again does nothing once the pointer is null.
    /// </summary>
    public unsafe void DeInit()
    {
      if (m_pMask != null)
      {
        m_pMask->SetTargetToScene(); // Use this to release/disconnect the existing VisScreenMask_cl
        m_pMask = null;
      }
    }

    /// <summary>
    /// Specifies whether large textures are clipped to a window at pixel size instead of being scaled down
    /// </summary>
    public void SetUsePixelSize([MarshalAs(UnmanagedType.U1)] bool bState)
    {
      m_bPixelSize = bState;
    }

    /// <summary>
    /// Sets zoom on screen
    /// </summary>
    public void SetZoom(float fZoom)
    {
      m_fWantedZoom = fZoom;
    }
  }
}
