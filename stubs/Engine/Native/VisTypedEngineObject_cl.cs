// Stand-in for the native engine: the base of the engine's typed scene objects (opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VisTypedEngineObject_cl
{
    public fixed byte m_data[64];

    /// <summary>The object's unique ID (VisTypedEngineObject_cl::SetUniqueID).</summary>
    public long m_iUniqueID;
    /// <summary>The components attached to the object.</summary>
    public VObjectComponentCollection m_Components;
}
