// Stand-in for the native engine: the particle runtime's calls that ParticleManaged's ParticleEngineManager makes.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace ParticleManaged
{
  public partial class ParticleEngineManager
  {
    /// <summary>Resource flag: the resource may be unloaded.</summary>
    const int RESOURCEFLAG_ALLOWUNLOAD = 256;

    // ******************************************** references ***********************************************

    /// <summary>Drops the managed side's reference (the stand-in's memory is kept until the process ends).</summary>
    unsafe internal static void ManagedModule_FreeManagedResourceRef(VManagedResource* pRes)
    {
    }

    unsafe internal static void ManagedModule_FreeRefCountObject(VRefCounter* pObj)
    {
      VRefCounter.Release(pObj);
    }

    // ******************************************** resources ***********************************************

    /// <summary>The resource flags (at byte 20 of the resource).</summary>
    unsafe static int* ResourceFlags(VManagedResource* pRes)
    {
      return (int*)(pRes->m_data + 20);
    }

    unsafe internal static void VManagedResource_cl_AddResourceFlag(VManagedResource* pRes, int iFlag)
    {
      *ResourceFlags(pRes) |= iFlag;
    }

    unsafe internal static void VManagedResource_cl_RemoveResourceFlag(VManagedResource* pRes, int iFlag)
    {
      *ResourceFlags(pRes) &= ~iFlag;
    }

    unsafe internal static bool VManagedResource_cl_IsLoaded(VManagedResource* pRes)
    {
      return (*ResourceFlags(pRes) & VisParticleEffectFile_cl.RESOURCEFLAG_LOADED) != 0;
    }

    /// <summary>Unloads the resource if it may be unloaded.</summary>
    unsafe internal static void VManagedResource_cl_EnsureUnloaded(VManagedResource* pRes)
    {
      // In this stub, unloading only clears the loaded flag and keeps the resource's memory. The
      // engine's unload also frees the resource's data.
      if ((*ResourceFlags(pRes) & RESOURCEFLAG_ALLOWUNLOAD) != 0)
        *ResourceFlags(pRes) &= ~VisParticleEffectFile_cl.RESOURCEFLAG_LOADED;
    }

    unsafe internal static VString* VManagedResource_cl_GetFilename(VManagedResource* pRes)
    {
      return &pRes->FileName;
    }

    unsafe internal static VResourceManager* VResourceManager_cl_GlobalManager()
    {
      return VisParticleEffectFile_cl.GlobalManager();
    }

    unsafe internal static int VResourceManager_cl_GetResourceCount(VResourceManager* pManager)
    {
      return *(int*)(pManager->m_data + 16);
    }

    /// <summary>Null for an index outside the list.</summary>
    unsafe internal static VManagedResource* VResourceManager_cl_GetResource(VResourceManager* pManager, int iIndex)
    {
      if (iIndex < 0 || iIndex >= VResourceManager_cl_GetResourceCount(pManager))
        return null;
      return (*(VManagedResource***)(pManager->m_data + 20))[iIndex];
    }

    // ******************************************** effect files ***********************************************

    unsafe internal static int VisParticleEffectFile_cl_GetNumEmitterGroups(IntPtr pFile)
    {
      return ((VisParticleEffectFile_cl*)pFile)->m_iGroupCount;
    }

    /// <summary>Null for an index outside the groups.</summary>
    unsafe internal static VisParticleGroupDescriptor_cl* VisParticleEffectFile_cl_GetEmitterGroup(IntPtr pFile, int iIndex)
    {
      VisParticleEffectFile_cl* pFX = (VisParticleEffectFile_cl*)pFile;
      if (iIndex < 0 || iIndex >= pFX->m_iGroupCount)
        return null;
      return pFX->m_pGroups[iIndex];
    }

    unsafe internal static int VisParticleEmitter_cl_GetTypeID(VisParticleEmitter_cl* pEmitter)
    {
      return pEmitter->m_eType;
    }

    unsafe internal static void VisStochasticalParam_cl_SetFloat(VisStochasticalParam_cl* pParam, float fAverage, float fVariation)
    {
      pParam->Avg = fAverage;
      pParam->Var = fVariation;
    }

    /// <summary>
    /// The effect's groups written to a new memory stream (one reference): each group's name, its
    /// emitter, the emitter's count curve points and mask.
    /// </summary>
    unsafe internal static VMemoryStream* VisParticleEffectFile_cl_SaveToStream(VisParticleEffectFile_cl* pFile)
    {
      MemoryStream data = new MemoryStream();
      BinaryWriter writer = new BinaryWriter(data);
      writer.Write(pFile->m_iGroupCount);
      for (int i = 0; i < pFile->m_iGroupCount; i++)
      {
        VisParticleGroupDescriptor_cl* pGroup = pFile->m_pGroups[i];
        WriteString(writer, pGroup->m_sName);
        WriteBytes(writer, pGroup->m_pEmitter, sizeof(VisParticleEmitter_cl));
        VCurvePoint2DList* pPoints = &pGroup->m_pEmitter->countCurve.m_Points;
        writer.Write(pPoints->m_iCount);
        WriteBytes(writer, pPoints->m_pData, pPoints->m_iCount * sizeof(VCurvePoint2D));
        WriteString(writer, pGroup->m_pEmitter->m_szEmitterMask);
      }

      VMemoryStream* pStream = EngineStandIn.New<VMemoryStream>();
      pStream->m_base.m_iRefCount = 1;
      pStream->m_iSize = (int)data.Length;
      pStream->m_pData = (byte*)EngineStandIn.Alloc(data.Length);
      Marshal.Copy(data.ToArray(), 0, (IntPtr)pStream->m_pData, pStream->m_iSize);
      return pStream;
    }

    /// <summary>Replaces the effect's groups by the ones in the stream; false for no stream.</summary>
    unsafe internal static bool VisParticleEffectFile_cl_LoadFromStream(VisParticleEffectFile_cl* pFile, VMemoryStream* pStream)
    {
      if (pStream == null)
        return false;
      byte[] data = new byte[pStream->m_iSize];
      Marshal.Copy((IntPtr)pStream->m_pData, data, 0, data.Length);
      BinaryReader reader = new BinaryReader(new MemoryStream(data));

      int iGroupCount = reader.ReadInt32();
      pFile->m_iGroupCount = 0;
      for (int i = 0; i < iGroupCount; i++)
      {
        VisParticleGroupDescriptor_cl* pGroup = VisParticleEffectFile_cl.AddEmitterGroup(pFile, ReadString(reader));
        ReadBytes(reader, pGroup->m_pEmitter, sizeof(VisParticleEmitter_cl));
        VCurvePoint2DList* pPoints = &pGroup->m_pEmitter->countCurve.m_Points;
        pPoints->SetLength(reader.ReadInt32());
        ReadBytes(reader, pPoints->m_pData, pPoints->m_iCount * sizeof(VCurvePoint2D));
        pGroup->m_pEmitter->m_szEmitterMask = VString.FromString(ReadString(reader));
      }
      return true;
    }

    unsafe static void WriteString(BinaryWriter writer, VString str)
    {
      writer.Write(str.m_pString != null);
      if (str.m_pString != null)
        writer.Write(new string(str.m_pString));
    }

    static string ReadString(BinaryReader reader)
    {
      return reader.ReadBoolean() ? reader.ReadString() : null;
    }

    unsafe static void WriteBytes(BinaryWriter writer, void* pData, int iSize)
    {
      byte[] bytes = new byte[iSize];
      if (iSize > 0)
        Marshal.Copy((IntPtr)pData, bytes, 0, iSize);
      writer.Write(bytes);
    }

    unsafe static void ReadBytes(BinaryReader reader, void* pData, int iSize)
    {
      Marshal.Copy(reader.ReadBytes(iSize), 0, (IntPtr)pData, iSize);
    }

    // ******************************************** particle effect instance ***********************************************

    unsafe internal static void ParticleFXInstance_SetLooped(bool bLooped)
    {
      if (g_pParticleFXInstance != null)
        g_pParticleFXInstance->m_bLooped = bLooped;
    }

    unsafe internal static void VisParticleEffect_cl_Destroy(VisParticleEffect_cl* pEffect)
    {
      // This stub only marks the effect as destroyed and leaves it in place. The engine's call
      // removes the effect from the scene.
      pEffect->m_bDestroyed = true;
    }

    /// <summary>Drops the object's native reference (the stand-in's memory is kept until the process ends).</summary>
    unsafe internal static void VObject_cl_VRefCtrDestroyNative(VisObject3D_cl* pObject)
    {
    }
  }
}
