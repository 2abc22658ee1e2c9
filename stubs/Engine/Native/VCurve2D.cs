// Stand-in for the native engine: a 2D curve.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct VCurve2D
{
    public VCurvePoint2DList m_Points;
}
