// Stand-in for the native engine: a scene entity (opaque).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct VisBaseEntity_cl
{
    public fixed byte m_data[256];

    /// <summary>Vision::Game.CreateEntity: a new entity in the scene.</summary>
    public static VisBaseEntity_cl* Create()
    {
        return EngineStandIn.New<VisBaseEntity_cl>();
    }

    /// <summary>Sets the model the entity shows (the stand-in draws nothing).</summary>
    public static void Vis_BaseEntity_SetMesh(VisBaseEntity_cl* pEntity, string meshFile)
    {
    }

    /// <summary>The contexts the entity shows in, one bit each (0: hidden); kept in the block's last four bytes.</summary>
    public static void Vis_BaseEntity_SetEntityVisStatus(VisBaseEntity_cl* pEntity, int iMask)
    {
        *(int*)(pEntity->m_data + 252) = iMask;
    }

    public static int Vis_BaseEntity_GetEntityVisStatus(VisBaseEntity_cl* pEntity)
    {
        return *(int*)(pEntity->m_data + 252);
    }

    /// <summary>Removes the entity from the scene (the stand-in's memory is kept until the process ends).</summary>
    public static void Vis_BaseEntity_DisposeObject(VisBaseEntity_cl* pEntity)
    {
    }
}
