// Stand-in for the native engine: a component attached to a native object; its reference counter is at offset 64.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct IVObjectComponent
{
    public fixed byte m_data[128];

    /// <summary>The sub components of the component.</summary>
    public VObjectComponentCollection* m_Components;
    /// <summary>1 for a trigger source, 2 for a trigger target, 0 for any other component.</summary>
    public int m_iTriggerType;
    public VString m_ComponentName;
    public long m_iComponentID;
}
