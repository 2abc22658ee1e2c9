// Stand-in for the native engine: the rigid-body physics plug-in, its physics module and the constraint calls that RalveLin's NativeMethods makes.
using System;
using System.Runtime.InteropServices;

internal static unsafe partial class NativeMethods
{
    static void* s_pHavokPlugin;
    static vHavokPhysicsModule* s_pPhysicsModule;
    static vHavokPhysicsModuleDefaultSetupWorldParams* s_pSetupWorldParams;
    static vHavokPhysicsModuleDefaultRuntimeWorldParams* s_pRuntimeWorldParams;
    static IVRenderInterface* s_pDebugRenderInterface;
    static sbyte* s_pVersionString;

    #region Plug-in and physics module

    /// <summary>The engine's physics plug-in instance; the same one on every call.</summary>
    internal static void* GetEnginePlugin_vHavok()
    {
        if (s_pHavokPlugin == null)
            s_pHavokPlugin = EngineStandIn.Alloc(64);
        return s_pHavokPlugin;
    }

    /// <summary>Registers the plug-in with the engine, which creates its physics module.</summary>
    internal static void InitEnginePlugin(void* pPlugin)
    {
        if (s_pPhysicsModule == null)
            s_pPhysicsModule = EngineStandIn.New<vHavokPhysicsModule>();
    }

    /// <summary>Unregisters the plug-in; its physics module goes away.</summary>
    internal static void DeInitEnginePlugin(void* pPlugin)
    {
        s_pPhysicsModule = null;
    }

    /// <summary>The physics module; null while the plug-in is not initialized.</summary>
    internal static vHavokPhysicsModule* vHavokPhysicsModule_GetInstance()
    {
        return s_pPhysicsModule;
    }

    internal static sbyte* vHavokPhysicsModule_GetVersionString()
    {
        if (s_pVersionString == null)
            s_pVersionString = (sbyte*)Marshal.StringToHGlobalAnsi("Physics module stand-in 1.0");
        return s_pVersionString;
    }

    internal static bool vHavokPhysicsModule_IsSimulationRunning(vHavokPhysicsModule* pModule)
    {
        return pModule->m_bSimulationRunning;
    }

    internal static void vHavokPhysicsModule_ToggleSimulation(vHavokPhysicsModule* pModule, bool bRunSimulation)
    {
        pModule->m_bSimulationRunning = bRunSimulation;
    }

    internal static void vHavokPhysicsModule_EnableDebugRendering(vHavokPhysicsModule* pModule, bool bRigidBodies, bool bRagdolls,
        bool bCharacterControllers, bool bTriggerVolumes, bool bBlockerVolumes, bool bStaticMeshes)
    {
        pModule->m_bDebugRigidBodies = bRigidBodies;
        pModule->m_bDebugRagdolls = bRagdolls;
        pModule->m_bDebugCharacterControllers = bCharacterControllers;
        pModule->m_bDebugTriggerVolumes = bTriggerVolumes;
        pModule->m_bDebugBlockerVolumes = bBlockerVolumes;
        pModule->m_bDebugStaticMeshes = bStaticMeshes;
    }

    internal static void vHavokPhysicsModule_SetVisualDebuggerPort(vHavokPhysicsModule* pModule, int iPort)
    {
        pModule->m_iVisualDebuggerPort = iPort;
    }

    #endregion

    #region World settings

    /// <summary>The setup parameters every new physics world starts from; one block for the process.</summary>
    internal static vHavokPhysicsModuleDefaultSetupWorldParams* vHavokPhysicsModule_GetWorldSetupSettings()
    {
        if (s_pSetupWorldParams == null)
        {
            s_pSetupWorldParams = EngineStandIn.New<vHavokPhysicsModuleDefaultSetupWorldParams>();
            vHavokPhysicsModule_ResetWorldSettings();
        }
        return s_pSetupWorldParams;
    }

    /// <summary>Back to the engine's defaults: one scene unit per physics unit, single static instances, no welding.</summary>
    internal static void vHavokPhysicsModule_ResetWorldSettings()
    {
        vHavokPhysicsModuleDefaultSetupWorldParams* pParams = vHavokPhysicsModule_GetWorldSetupSettings();
        pParams->m_fInternalToVisionScale = 1.0f;
        pParams->m_eStaticGeomMode = hkvStaticGeometryMode.SingleInstances;
        pParams->m_iMergedStaticWeldingType = 0;
    }

    /// <summary>Hands the scale to the open scenes (none in the stand-in).</summary>
    internal static void vHavokPhysicsModule_SetWorldSetupSettings(float fInternalToVisionScale)
    {
    }

    internal static vHavokPhysicsModuleDefaultRuntimeWorldParams* vHavokPhysicsModule_GetDefaultWorldRuntimeSettings()
    {
        if (s_pRuntimeWorldParams == null)
            s_pRuntimeWorldParams = EngineStandIn.New<vHavokPhysicsModuleDefaultRuntimeWorldParams>();
        return s_pRuntimeWorldParams;
    }

    #endregion

    #region Shared object calls

    /// <summary>Sets the ID the scene file refers to the object by (the stand-in keeps no IDs).</summary>
    internal static void vHavokRef_SetUniqueID(VisTypedEngineObject_cl* pObject, long iID)
    {
    }

    /// <summary>Writes the object into the scene archive (the stand-in's archive keeps the last object written).</summary>
    internal static void vHavokRef_Export(VArchive* pArchive, VTypedObject* pObject)
    {
        *(VTypedObject**)pArchive->m_data = pObject;
    }

    internal static vHavokResourceShape* vHavokResourceShape_New()
    {
        vHavokResourceShape* pShape = EngineStandIn.New<vHavokResourceShape>();
        pShape->m_refCounter.m_iRefCount = 1;
        return pShape;
    }

    internal static bool vHavokResourceShape_IsInitialized(vHavokResourceShape* pShape)
    {
        return pShape->m_bInitialized;
    }

    #endregion

    #region Constraints

    /// <summary>A new descriptor of the constraint type, zeroed.</summary>
    internal static vHavokConstraintDesc* vHavokConstraintDesc_New(int iType)
    {
        vHavokConstraintDesc* pDesc = (vHavokConstraintDesc*)EngineStandIn.Alloc(128);
        pDesc->m_iType = iType;
        return pDesc;
    }

    /// <summary>delete pDesc (the stand-in's memory is kept until the process ends).</summary>
    internal static void vHavokConstraintDesc_Delete(vHavokConstraintDesc* pDesc)
    {
    }

    /// <summary>Creates the constraint from the descriptor, which it copies; the caller holds one reference.</summary>
    internal static vHavokConstraint* vHavokConstraint_Create(vHavokConstraintDesc* pDesc)
    {
        vHavokConstraint* pConstraint = EngineStandIn.New<vHavokConstraint>();
        pConstraint->m_refCounter.m_iRefCount = 1;
        Buffer.MemoryCopy(pDesc, pConstraint->m_desc, 128, 128);
        return pConstraint;
    }

    internal static void vHavokConstraint_UnRef(VRefCounter* pRefCounter)
    {
        VRefCounter.Release(pRefCounter);
    }

    /// <summary>Sets the key the scene's scripts find the constraint by (the stand-in keeps no keys).</summary>
    internal static void vHavokConstraint_SetObjectKey(vHavokConstraint* pConstraint, string sKey)
    {
    }

    /// <summary>The debug render interface constraints are drawn with.</summary>
    internal static IVRenderInterface* GetDebugRenderInterface()
    {
        if (s_pDebugRenderInterface == null)
            s_pDebugRenderInterface = EngineStandIn.New<IVRenderInterface>();
        return s_pDebugRenderInterface;
    }

    internal static void vHavokPointToPathConstraints_Visualize(IVRenderInterface* pRenderer, hkvVec3* pStartPos, hkvVec3* pEndPos)
    {
    }

    internal static void vHavokPointToPlaneConstraints_Visualize(IVRenderInterface* pRenderer, hkvVec3* pConstraintPos, hkvVec3* pConstraintOri)
    {
    }

    #endregion

    #region Constraint chains

    /// <summary>A new ball-and-socket chain descriptor with the engine's defaults.</summary>
    internal static vHavokConstraintChainDesc* vHavokBallAndSocketConstraintChainDesc_New()
    {
        vHavokBallAndSocketConstraintChainDesc* pDesc = EngineStandIn.New<vHavokBallAndSocketConstraintChainDesc>();
        pDesc->m_fMaximumLastLinkGap = 0.05f;
        return (vHavokConstraintChainDesc*)pDesc;
    }

    /// <summary>A new stiff-spring chain descriptor with the engine's defaults.</summary>
    internal static vHavokConstraintChainDesc* vHavokStiffSpringConstraintChainDesc_New()
    {
        vHavokStiffSpringConstraintChainDesc* pDesc = EngineStandIn.New<vHavokStiffSpringConstraintChainDesc>();
        pDesc->m_fLinkPivotOffset = 0.25f;
        return (vHavokConstraintChainDesc*)pDesc;
    }

    /// <summary>delete pDesc (the stand-in's memory is kept until the process ends).</summary>
    internal static void vHavokConstraintChainDesc_Delete(vHavokConstraintChainDesc* pDesc)
    {
    }

    /// <summary>Creates the chain of the type from the descriptor, which it copies; the caller holds one reference.</summary>
    internal static vHavokConstraintChain* vHavokConstraintChain_Create(int iType, vHavokConstraintChainDesc* pDesc)
    {
        vHavokConstraintChain* pChain = EngineStandIn.New<vHavokConstraintChain>();
        pChain->m_refCounter.m_iRefCount = 1;
        pChain->m_iType = iType;
        Buffer.MemoryCopy(pDesc, pChain->m_desc, 148, 148);
        return pChain;
    }

    internal static void vHavokConstraintChain_SetObjectKey(vHavokConstraintChain* pChain, string sKey)
    {
    }

    internal static uint vHavokConstraintChain_GetNumLinks(vHavokConstraintChain* pChain)
    {
        return pChain->m_iNumLinks;
    }

    internal static float vHavokConstraintChain_GetApproximationError(vHavokConstraintChain* pChain)
    {
        return pChain->m_fApproximationError;
    }

    #endregion
}
