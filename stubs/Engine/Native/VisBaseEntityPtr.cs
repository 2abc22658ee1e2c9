// Stand-in for the native engine: a smart pointer to an entity.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VisBaseEntityPtr
{
    public VisBaseEntity_cl* m_pPtr;
}
