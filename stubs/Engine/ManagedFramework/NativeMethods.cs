// Stand-in for the native engine: the native calls of ManagedFramework (010), over the engine stand-in's structs.
using System;
using System.Collections.Generic;

namespace ManagedFramework
{
  internal static unsafe partial class NativeMethods
  {
    #region Module

    internal static void ManagedFramework_OneTimeInit()
    {
    }

    internal static void ManagedFramework_OneTimeDeInit()
    {
    }

    internal static void* VBaseAlloc(int iSize)
    {
      return EngineStandIn.Alloc(iSize);
    }

    /// <summary>The stand-in keeps its memory until the process ends.</summary>
    internal static void delete(void* p)
    {
    }

    #endregion

    #region Application (the engine renders into the view's window)

    static nint s_hWnd;
    static VisBaseEntity_cl* s_pMainCamera;

    internal static void VisionApp_SetHWND(nint hWnd)
    {
      s_hWnd = hWnd;
    }

    /// <summary>
    /// hWnd is not used here: the call only makes a main camera entity and returns true, while the
    /// engine starts its renderer on that window.
    /// </summary>
    internal static bool VisionApp_InitEngine(nint hWnd)
    {
      s_pMainCamera = VisBaseEntity_cl.Create();
      return true;
    }

    internal static void VisionApp_DeInitEngine()
    {
      s_pMainCamera = null;
    }

    internal static VisBaseEntity_cl* VisionApp_GetMainCamera()
    {
      return s_pMainCamera;
    }

    internal static void VisionApp_OnWindowSizeChanged()
    {
    }

    /// <summary>The renderer is not rebuilt: a frame draws nothing.</summary>
    internal static void VisionApp_RenderFrame()
    {
    }

    internal static bool VisionApp_ProcessWndMessage(int iMsg, IntPtr wParam, IntPtr lParam)
    {
      return false;
    }

    internal static bool VEditorManager_SaveWorldSurfaceShaderAssignment()
    {
      return false;
    }

    internal static void vdistHandlerBase_cl_SetDistance(float fDistance)
    {
    }

    #endregion

    #region Math

    internal static float hkvVec3_dot(hkvVec3* a, hkvVec3* b)
    {
      return a->x * b->x + a->y * b->y + a->z * b->z;
    }

    internal static void hkvVec3_setZero(hkvVec3* v)
    {
      *v = new hkvVec3(0.0f, 0.0f, 0.0f);
    }

    internal static float* hkvVec3_get(hkvVec3* v, uint i)
    {
      return &v->x + i;
    }

    #endregion

    #region Objects, entities and components

    internal static void VisTypedEngineObject_cl_SetUniqueID(VisTypedEngineObject_cl* p, long iID)
    {
      p->m_iUniqueID = iID;
    }

    internal static void VisTypedEngineObject_cl_OnDeserializationCallback(VisTypedEngineObject_cl* p)
    {
    }

    static Dictionary<KeyValuePair<IntPtr, string>, string> s_variables = new Dictionary<KeyValuePair<IntPtr, string>, string>();

    /// <summary>
    /// Any non-null name is stored per object and name (a null value as ""), so this returns true
    /// where the engine returns false for a variable the object does not declare.
    /// </summary>
    internal static bool VisTypedEngineObject_cl_SetVariable(VisTypedEngineObject_cl* p, sbyte* szName, sbyte* szValue)
    {
      if (p == null || szName == null)
        return false;
      s_variables[new KeyValuePair<IntPtr, string>((IntPtr)p, new string(szName))] = szValue == null ? "" : new string(szValue);
      return true;
    }

    internal static void VisTypedEngineObject_cl_SendValueChangingMessage(VisTypedEngineObject_cl* p, sbyte* szName, sbyte* szValue)
    {
    }

    /// <summary>A component is attached once per object.</summary>
    internal static bool VisTypedEngineObject_cl_CanAddComponent(VisTypedEngineObject_cl* p, IVObjectComponent* pComp, VString* pError)
    {
      for (int i = 0; i < p->m_Components.Count(); i++)
      {
        if (pComp != null && p->m_Components.GetAt(i) == pComp)
        {
          pError->m_pString = (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi("The component is already attached");
          return false;
        }
      }
      return true;
    }

    internal static void VisTypedEngineObject_cl_AddComponent(VisTypedEngineObject_cl* p, IVObjectComponent* pComp)
    {
      p->m_Components.Add(pComp);
    }

    internal static void VisTypedEngineObject_cl_RemoveComponent(VisTypedEngineObject_cl* p, IVObjectComponent* pComp)
    {
      p->m_Components.Remove(pComp);
    }

    static long s_iNextComponentID = 1;

    /// <summary>A new component of the class; the trigger component classes are known by name.</summary>
    internal static IVObjectComponent* IVObjectComponent_CreateComponent(sbyte* szClass)
    {
      // Any class name, null included, gives a plain component with the next ID, unlike the
      // engine, which creates the named registered class; only the two trigger names set type 1 or
      // 2.
      IVObjectComponent* pComp = EngineStandIn.New<IVObjectComponent>();
      string className = szClass == null ? "" : new string(szClass);
      pComp->m_iTriggerType = className == "VisTriggerSourceComponent_cl" ? 1 : className == "VisTriggerTargetComponent_cl" ? 2 : 0;
      pComp->m_Components = EngineStandIn.New<VObjectComponentCollection>();
      pComp->m_iComponentID = s_iNextComponentID++;
      return pComp;
    }

    internal static bool IVObjectComponent_IsTriggerSource(IVObjectComponent* pComp)
    {
      return pComp->m_iTriggerType == 1;
    }

    internal static bool IVObjectComponent_IsTriggerTarget(IVObjectComponent* pComp)
    {
      return pComp->m_iTriggerType == 2;
    }

    internal static long IVObjectComponent_GetComponentID(IVObjectComponent* pComp)
    {
      return pComp->m_iComponentID;
    }

    internal static VString* IVObjectComponent_GetComponentName(IVObjectComponent* pComp)
    {
      return &pComp->m_ComponentName;
    }

    internal static VObjectComponentCollection* VisObject3D_cl_SendMsgContext_get(VisTypedEngineObject_cl* p)
    {
      return &p->m_Components;
    }

    internal static void VisObject3D_cl_AddChild_cl(VisObject3D_cl* pParent, VisObject3D_cl* pChild)
    {
      // The parent keeps only a child count, not the children; detaching first lowers an old
      // parent's count.
      VisObject3D_cl_RemoveFromParent(pChild);
      pChild->m_pParent = pParent;
      pParent->m_iChildCount++;
    }

    internal static VisObject3D_cl* VisObject3D_cl_GetParent(VisObject3D_cl* p)
    {
      return p->m_pParent;
    }

    internal static void VisObject3D_cl_RemoveFromParent(VisObject3D_cl* p)
    {
      if (p->m_pParent != null)
        p->m_pParent->m_iChildCount--;
      p->m_pParent = null;
    }

    /// <summary>
    /// Only counts calls; unlike the engine, no visibility is recomputed.
    /// </summary>
    internal static void VisObject3D_cl_RecomputeVisibilityRecursive(VisObject3D_cl* p)
    {
      p->m_iVisibilityUpdates++;
    }

    internal static hkvVec3 VisObject3D_cl_GetPosition(VisObject3D_cl* p)
    {
      return p->m_vPosition;
    }

    internal static hkvVec3 VisObject3D_cl_GetOrientation(VisObject3D_cl* p)
    {
      return p->m_vOrientation;
    }

    /// <summary>Turns the object by the mouse deltas (yaw, pitch, roll in degrees).</summary>
    internal static void VisObject3D_cl_IncMouseMoveDeltaXYZ(VisObject3D_cl* p, float fYaw, float fPitch, float fRoll)
    {
      p->m_vOrientation.x += fYaw;
      p->m_vOrientation.y += fPitch;
      p->m_vOrientation.z += fRoll;
    }

    internal static VisBaseEntity_cl* Game_CreateEntity()
    {
      return VisBaseEntity_cl.Create();
    }

    internal static void VisBaseEntity_cl_SetPosition(VisObject3D_cl* p, float x, float y, float z)
    {
      p->m_vPosition = new hkvVec3(x, y, z);
    }

    /// <summary>The stand-in draws no model, so the scaling is not kept.</summary>
    internal static void VisBaseEntity_cl_SetScaling(VisObject3D_cl* p, float fScale)
    {
    }

    internal static VisBaseEntityPtr* VisBaseEntityPtr_New()
    {
      return EngineStandIn.New<VisBaseEntityPtr>();
    }

    internal static void VisBaseEntityPtr_Set(VisBaseEntityPtr* sp, VisBaseEntity_cl* pEntity)
    {
      sp->m_pPtr = pEntity;
    }

    internal static VisBaseEntity_cl* VisBaseEntityPtr_GetPtr(VisBaseEntityPtr* sp)
    {
      return sp == null ? null : sp->m_pPtr;
    }

    internal static void VisBaseEntityPtr_SetVisible(VisBaseEntityPtr* sp, bool bVisible)
    {
      if (sp != null && sp->m_pPtr != null)
        ((VisObject3D_cl*)sp->m_pPtr)->m_bVisible = bVisible ? 1 : 0;
    }

    internal static void VisBaseEntityPtr_Delete(VisBaseEntityPtr* sp, int iFlags)
    {
      sp->m_pPtr = null;
    }

    internal static bool VPostProcessingBaseComponent_IsEnabled(VPostProcessingBaseComponent* p)
    {
      return p->m_bActive != 0;
    }

    #endregion

    #region Visibility

    internal static IVisSceneManager_cl* IVisSceneManager_cl_GetGlobalManager()
    {
      return IVisSceneManager_cl.GetGlobalManager();
    }

    internal static void IVisSceneManager_cl_SetCompleteVisibility(IVisSceneManager_cl* p)
    {
      // The scene manager keeps only a zone count and a finished flag, not the zones.
      p->m_iZoneCount = 0;
      p->m_bFinished = 0;
    }

    internal static void IVisSceneManager_cl_AddVisibilityZone(IVisSceneManager_cl* p, VisVisibilityZone_cl* pZone)
    {
      if (pZone != null)
        p->m_iZoneCount++;
    }

    internal static void IVisSceneManager_cl_FinishVisibility(IVisSceneManager_cl* p)
    {
      p->m_bFinished = 1;
    }

    internal static VisVisibilityZone_cl* VisVisibilityZone_cl_Create(float x1, float y1, float z1, float x2, float y2, float z2)
    {
      VisVisibilityZone_cl* pZone = EngineStandIn.New<VisVisibilityZone_cl>();
      float* b = pZone->m_BoundingBox.m_data;
      b[0] = x1; b[1] = y1; b[2] = z1; b[4] = x2; b[5] = y2; b[6] = z2;
      return pZone;
    }

    internal static VisibilityZonePtr* VisibilityZonePtr_NewArray(int iCount)
    {
      return (VisibilityZonePtr*)EngineStandIn.Alloc(iCount * sizeof(VisibilityZonePtr));
    }

    internal static void VisibilityZonePtr_Set(VisibilityZonePtr* sp, VisVisibilityZone_cl* pZone)
    {
      sp->m_pPtr = pZone;
    }

    internal static VisVisibilityZone_cl* VisibilityZonePtr_GetPtr(VisibilityZonePtr* sp)
    {
      return sp->m_pPtr;
    }

    internal static void VisibilityZonePtr_Delete(VisibilityZonePtr* sp, int iFlags)
    {
    }

    #endregion

    #region Shaders and logs

    internal static VShaderEffectLib* VShaderEffectLib_LoadShaderLibrary(sbyte* szFileName)
    {
      // No file is read: any non-empty name gives a library, so a missing file does not give null.
      if (szFileName == null || szFileName[0] == 0)
        return null;
      VShaderEffectLib* pLib = EngineStandIn.New<VShaderEffectLib>();
      pLib->FileName.m_pString = CopyString(szFileName);
      return pLib;
    }

    internal static VCompiledEffect* VShaderEffectLib_CreateEffect(VShaderEffectLib* pLib, sbyte* szEffect, sbyte* szParams, int iFlags)
    {
      // Nothing is compiled: each call makes a new resource and effect holding copies of the names
      // and flags.
      VShaderEffectResource* pResource = EngineStandIn.New<VShaderEffectResource>();
      pResource->pShaderLib = pLib;
      pResource->Name.m_pString = CopyString(szEffect);
      VCompiledEffect* pFX = EngineStandIn.New<VCompiledEffect>();
      pFX->pEffectResource = pResource;
      pFX->sInstanceParams.m_pString = CopyString(szParams);
      pFX->m_iFlags = iFlags;
      return pFX;
    }

    static sbyte* CopyString(sbyte* sz)
    {
      return sz == null ? null : (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(new string(sz));
    }

    internal static int unmanaged_VLogMessageCollection_Count(unmanaged_VLogMessageCollection* p)
    {
      return p->m_iCount;
    }

    internal static sbyte* unmanaged_VLogMessageCollection_GetAt(unmanaged_VLogMessageCollection* p, int i)
    {
      return p->m_ppMessages[i];
    }

    internal static void unmanaged_VLogMessageCollection_Reset(unmanaged_VLogMessageCollection* p)
    {
      p->m_iCount = 0;
    }

    #endregion

    #region Scripts

    internal static VScriptResourceManager* VScriptResourceManager_GlobalManager()
    {
      return VScriptResourceManager.GlobalManager();
    }

    internal static IVScriptManager* IVScriptManager_GetGlobalManager()
    {
      return &VScriptResourceManager.GlobalManager()->m_ScriptManager;
    }

    internal static lua_State* VScriptResourceManager_GetLuaState(VScriptResourceManager* p)
    {
      return p == null ? null : p->m_pLuaState;
    }

    internal static void VScriptResourceManager_cl_SetThinkInterval(IVScriptManager* p, float fInterval)
    {
      p->m_fThinkInterval = fInterval;
    }

    internal static void VScriptResourceManager_cl_LoadGlobalManager(VScriptResourceManager* p)
    {
      p->m_bLoaded = 1;
    }

    internal static void VScriptResourceManager_cl_UnloadGlobalManager(VScriptResourceManager* p)
    {
      p->m_bLoaded = 0;
    }

    internal static VScriptInstancePtr* IVScriptManager_GetSceneScript(IVScriptManager* p)
    {
      return &p->m_spSceneScript;
    }

    internal static VScriptInstance* VScriptInstancePtr_GetPtr(VScriptInstancePtr* sp)
    {
      return sp->m_pPtr;
    }

    internal static VManagedResource* VScriptInstance_GetResource(VScriptInstance* p)
    {
      return p->m_pResource;
    }

    internal static sbyte* VManagedResource_GetFilename(VManagedResource* p)
    {
      return p == null ? null : p->FileName.m_pString;
    }

    /// <summary>The engine's global script objects are not rebuilt.</summary>
    internal static void VLUA_CreateGlobalInstances(lua_State* L)
    {
    }

    #endregion

    #region Remote platform

    internal static vPlatformStubBase* vPlatformStub_Connect(int iMachineType)
    {
      return vPlatformStubBase.Connect(iMachineType);
    }

    internal static bool vPlatformStubBase_SendCommand(vPlatformStubBase* p, sbyte* szCommand)
    {
      return p->SendCommand(szCommand);
    }

    internal static void vPlatformStubBase_SetMessageCallback(vPlatformStubBase* p, IntPtr pfnCallback)
    {
      p->SetMessageCallback(pfnCallback);
    }

    #endregion

    #region Sky

    internal static SkyWorkerCallbackHandler* SkyWorkerCallbackHandler_Create(IntPtr pfnProgress)
    {
      return SkyWorkerCallbackHandler.Create(pfnProgress);
    }

    internal static void SkyWorkerCallbackHandler_Delete(SkyWorkerCallbackHandler* p)
    {
      p->m_pfnProgress = IntPtr.Zero;
    }

    #endregion
  }
}
