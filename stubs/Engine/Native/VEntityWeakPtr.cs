// Stand-in for the native engine: a weak pointer to an entity; its first field is the entity's proxy.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VEntityWeakPtr
{
    public VEntityProxy* m_pProxy;

    /// <summary>new VEntityWeakPtr(pEntity): a weak pointer through a proxy that holds the entity.</summary>
    public static VEntityWeakPtr* New(void* pEntity)
    {
        VEntityWeakPtr* p = EngineStandIn.New<VEntityWeakPtr>();
        p->m_pProxy = EngineStandIn.New<VEntityProxy>();
        p->m_pProxy->m_pEntity = pEntity;
        return p;
    }

    /// <summary>delete pWeakPtr (the stand-in's memory is kept until the process ends).</summary>
    public static void Delete(VEntityWeakPtr* p)
    {
    }
}
