// Stand-in for the native engine: a managed resource (opaque; resource flags at byte 20).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VManagedResource
{
    public fixed byte m_data[32];

    public VString FileName;
    public VResourceManager* pResourceManager;
    public int m_iSysMemSize;
    public int m_iGPUMemSize;

    public int GetCurrentResourceSize(VResourceMemoryType_e eType)
    {
        return eType == VResourceMemoryType_e.VRESMEMTYPE_GPU ? m_iGPUMemSize : m_iSysMemSize;
    }
}
