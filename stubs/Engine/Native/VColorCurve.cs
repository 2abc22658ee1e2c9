// Stand-in for the native engine: a colour curve, one 2D curve per channel.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct VColorCurve
{
    public VCurve2D m_RedCurve;
    public VCurve2D m_GreenCurve;
    public VCurve2D m_BlueCurve;
    public VCurve2D m_AlphaCurve;
}
