/*
 * Wraps a native VTreeObject pointer as a managed 3D engine instance. Orientation, scaling and
 * wind updates go through NativeMethods, while visibility and the wind offset are written straight
 * into the native object's memory. SetVisible and SetVisibleBitmask each store their own input and
 * then write the same effective mask: the stored bitmask when visible, or 0 when hidden. While
 * m_pTreeObj is null, as the constructor leaves it, every native-side step is skipped.
 */
using System.Security;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace SpeedtreeManaged
{
  public partial class EngineInstanceSpeedtree : ManagedFramework.IEngineInstanceObject3D
  {
    public override void DisposeObject()
    {
      RemoveInstance();
    }

    private int m_iVisibleBitMask;
    private bool m_bIsVisible;
    private unsafe VTreeObject* m_pTreeObj;

    public unsafe EngineInstanceSpeedtree()
    {
      m_bIsVisible = true;
      m_pTreeObj = null;
      // -1 sets all 32 bits, so a visible object matches every mask bit by default.
      m_iVisibleBitMask = -1;
    }

    public override unsafe void SetVisible([MarshalAs(UnmanagedType.U1)] bool bStatus)
    {
      m_bIsVisible = bStatus;
      VTreeObject* pTreeObj = m_pTreeObj;
      // The managed flag is stored before this check, so a later assignment of the native object
      // can still use it.
      if (pTreeObj != null)
      {
        int iMask;
        // Writes the int at byte offset 256 of the native object, the same slot SetVisibleBitmask
        // writes.
        if (bStatus)
        {
          iMask = m_iVisibleBitMask;
        }
        else
        {
          iMask = 0;
        }
        *((int*) ((byte*) pTreeObj + 256)) = iMask;
      }
    }

    public override unsafe void SetOrientation(float yaw, float pitch, float roll)
    {
      VTreeObject* pTreeObj = m_pTreeObj;
      if (pTreeObj != null)
      {
        NativeMethods.VTreeObject_SetOrientation(pTreeObj, yaw, pitch, roll);
      }
    }

    public override unsafe void SetScaling(float x, float y, float z)
    {
      VTreeObject* pTreeObj = m_pTreeObj;
      if (pTreeObj != null)
      {
        // The three axes are averaged in double and then narrowed, so x=1, y=2, z=3 gives a
        // uniform scale of 2.
        NativeMethods.VTreeObject_SetScaling(pTreeObj, (float) (((double) x + (double) y + z) / 3));
      }
    }

    public override unsafe void* GetObject3D()
    {
      return m_pTreeObj;
    }

    public unsafe void SetVisibleBitmask(uint iMask)
    {
      // The cast keeps the 32-bit pattern, so 0xFFFFFFFF is stored as -1, which matches the
      // constructor's default.
      m_iVisibleBitMask = (int) iMask;
      VTreeObject* pTreeObj = m_pTreeObj;
      if (pTreeObj != null)
      {
        int iEffectiveMask;
        if (!(m_bIsVisible))
        {
          iEffectiveMask = 0;
        }
        else
        {
          iEffectiveMask = (int) iMask;
        }
        *((int*) ((byte*) pTreeObj + 256)) = iEffectiveMask;
      }
    }

    public unsafe void SetWindMatrixOffset(float fPercentage)
    {
      VTreeObject* pTreeObj = m_pTreeObj;
      if (pTreeObj != null)
      {
        // Percent becomes a fraction wrapped into one cycle, so 150 gives 0.5; C# % keeps the
        // dividend's sign, so -25 gives -0.25. The result is then scaled by NativeMethods.j and
        // written as a float at byte offset 480.
        float fModPct = (float) (fPercentage * 0.01f % 1.0);
        *((float*) ((byte*) pTreeObj + 480)) = (float) (NativeMethods.j * (double) fModPct);
      }
    }

    public unsafe void UpdateLightGridColors()
    {
      VTreeObject* pTreeObj = m_pTreeObj;
      if (pTreeObj != null)
      {
        NativeMethods.VTreeObject_UpdateWindMatrix(pTreeObj);
      }
    }
  }
}
