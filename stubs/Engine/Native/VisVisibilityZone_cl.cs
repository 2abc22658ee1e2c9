// Stand-in for the native engine: a visibility zone of the scene, a box.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct VisVisibilityZone_cl
{
    public VisBoundingBox_cl m_BoundingBox;
}
