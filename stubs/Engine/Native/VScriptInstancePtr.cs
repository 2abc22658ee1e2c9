// Stand-in for the native engine: a smart pointer to a script instance.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VScriptInstancePtr
{
    public VScriptInstance* m_pPtr;
}
