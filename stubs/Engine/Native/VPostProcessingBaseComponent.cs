// Stand-in for the native engine: a post-processor component of the renderer node.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VPostProcessingBaseComponent
{
    public fixed byte m_data[144];
    public float m_fPriority;
    public int m_bActive;
}
