// Stand-in for the native engine: the points of a 2D curve (a count and an array).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VCurvePoint2DList
{
    public int m_iCount;
    public VCurvePoint2D* m_pData;

    public int GetLength()
    {
        return m_iCount;
    }

    public VCurvePoint2D* GetAt(int i)
    {
        return m_pData + i;
    }

    /// <summary>Allocates iCount zeroed points.</summary>
    public void SetLength(int iCount)
    {
        m_pData = (VCurvePoint2D*)EngineStandIn.Alloc(iCount * sizeof(VCurvePoint2D));
        m_iCount = iCount;
    }
}
