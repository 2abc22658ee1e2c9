// Stand-in for the native engine: the physics plug-in's calls that PhysXManaged's Module1 makes.
using System;
using System.Runtime.InteropServices;

internal static unsafe partial class Module1
{
    static IVRenderInterface* s_pDebugRenderInterface;
    static void* s_pPhysXPlugin;

    /// <summary>operator new: zeroed native memory.</summary>
    internal static void* @new(uint iSize)
    {
        return EngineStandIn.Alloc(iSize);
    }

    /// <summary>operator delete (the stand-in's memory is kept until the process ends).</summary>
    internal static void delete(void* ptr)
    {
    }

    /// <summary>The engine's physics plug-in instance; the same one on every call.</summary>
    internal static void* GetEnginePlugin_vPhysX()
    {
        if (s_pPhysXPlugin == null)
            s_pPhysXPlugin = EngineStandIn.Alloc(64);
        return s_pPhysXPlugin;
    }

    internal static void RegisterShapeManagers(void* pPlugin)
    {
    }

    internal static void UnregisterShapeManagers(void* pPlugin)
    {
    }

    internal static void SerializeVJointShapeX(VArchive* pArchive, VTypedObject* pShape)
    {
    }

    /// <summary>Creates the native joint between two entities (null: the world) from the descriptor, which it copies.</summary>
    internal static vPhysXJoint* vPhysXJointCreate(int iJointType, NxJointDesc* pDesc,
        vPhysXEntity* pFirstEntity, vPhysXEntity* pSecondEntity, VVertex3f* pFirstAnchor, VVertex3f* pSecondAnchor)
    {
        vPhysXJoint* pJoint = EngineStandIn.New<vPhysXJoint>();
        pJoint->m_iJointType = iJointType;
        pJoint->m_pFirstEntity = pFirstEntity;
        pJoint->m_pSecondEntity = pSecondEntity;
        pJoint->m_vFirstAnchor = *pFirstAnchor;
        pJoint->m_vSecondAnchor = *pSecondAnchor;
        // the descriptor type of each joint type: fixed, distance, prismatic, revolute
        int iDescSize = iJointType == 1 ? sizeof(NxDistanceJointDesc) : iJointType == 3 ? sizeof(NxRevoluteJointDesc) : sizeof(NxJointDesc);
        Buffer.MemoryCopy(pDesc, pJoint->m_desc, 192, iDescSize);
        return pJoint;
    }

    internal static void vPhysXJointDelete(vPhysXJoint* pJoint)
    {
    }

    internal static void vPhysXJointSetBreakableThresholds(vPhysXJoint* pJoint, [MarshalAs(UnmanagedType.U1)] bool bBreakable, float fMaxForce, float fMaxTorque)
    {
        pJoint->m_bBreakable = bBreakable ? 1 : 0;
        pJoint->m_fMaxForce = fMaxForce;
        pJoint->m_fMaxTorque = fMaxTorque;
    }

    /// <summary>Vision::Game.GetDebugRenderInterface.</summary>
    internal static IVRenderInterface* GetDebugRenderInterface()
    {
        if (s_pDebugRenderInterface == null)
            s_pDebugRenderInterface = EngineStandIn.New<IVRenderInterface>();
        return s_pDebugRenderInterface;
    }

    internal static void VisualizePhysXJointStateFixed(IVRenderInterface* pRenderer, VVertex3f* pStart, VVertex3f* pEnd)
    {
    }

    internal static void VisualizePhysXJointStateSpring(IVRenderInterface* pRenderer, VVertex3f* pStart, VVertex3f* pEnd)
    {
    }

    internal static void VisualizePhysXJointStatePrismatic(IVRenderInterface* pRenderer, VVertex3f* pStart, VVertex3f* pEnd)
    {
    }
}
