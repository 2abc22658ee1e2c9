// Stand-in for the native engine: a physics shape loaded from a resource file.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct vHavokResourceShape
{
    public VRefCounter m_refCounter;
    /// <summary>Set once the shape's resource is loaded.</summary>
    public bool m_bInitialized;
    public bool m_bAllowAsyncLoading;
}
