// Stand-in for the native engine: a 2D screen mask (opaque; texture pointer at byte 116).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VisScreenMask_cl
{
    public fixed byte m_data[128];

    /// <summary>The size on screen and the texture rectangle shown (SetSize, ResetUV).</summary>
    public float m_fSizeX, m_fSizeY;
    public float m_fU0, m_fV0, m_fU1, m_fV1;
    /// <summary>1 while the mask shows a render target of its own; SetTargetToScene clears it.</summary>
    public int m_bHasTarget;

    public void SetSize(float fSizeX, float fSizeY)
    {
        m_fSizeX = fSizeX;
        m_fSizeY = fSizeY;
    }

    public void ResetUV(float u0, float v0, float u1, float v1)
    {
        m_fU0 = u0; m_fV0 = v0; m_fU1 = u1; m_fV1 = v1;
    }

    public void SetTargetToScene()
    {
        m_bHasTarget = 0;
    }
}
