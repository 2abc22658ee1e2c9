// Stand-in for the native engine: the engine calls ImportModule makes (allocator, sample application, meshes, terrain).
using System.IO;
using System.Runtime.InteropServices;

internal unsafe partial class ImportModule
{
    private static VResourceManager* s_pMeshManager;

    /// <summary>
    /// The engine's cdecl allocator, in the form 008's NativeMethods declares it; zeroed stand-in memory.
    /// </summary>
    internal static void* VBaseAlloc_rel(uint p0)
    {
        return EngineStandIn.Alloc(p0);
    }

    /// <summary>
    /// Frees memory obtained from VBaseAlloc_rel (008's NativeMethods form).
    /// </summary>
    internal static void VBaseDealloc_rel(void* p0)
    {
        Marshal.FreeHGlobal((System.IntPtr)p0);
    }

    internal static VisSampleApp* VisSampleApp_Construct(VisSampleApp* app)
    {
        return app;
    }

    internal static void VisSampleApp_Destruct(VisSampleApp* app)
    {
    }

    /// <summary>
    /// The stand-in reads no scene format: a scene loads when its file exists and adds nothing.
    /// </summary>
    internal static bool VisSampleApp_LoadScene(VisSampleApp* app, byte* szSceneName)
    {
        return File.Exists(Marshal.PtrToStringAnsi((System.IntPtr)szSceneName));
    }

    /// <summary>
    /// The engine's mesh resource manager, one per process.
    /// </summary>
    internal static VResourceManager* GetMeshManager()
    {
        if (s_pMeshManager == null)
        {
            s_pMeshManager = EngineStandIn.New<VResourceManager>();
        }
        return s_pMeshManager;
    }

    internal static int VResourceManager_GetResourceCount(VResourceManager* manager)
    {
        return *(int*)((byte*)manager + 12 + 4);
    }

    /// <summary>
    /// The terrain of the loaded scene; the stand-in loads none.
    /// </summary>
    internal static VTerrain* GetTerrain(VisSampleApp* app)
    {
        return null;
    }

    internal static void VTerrain_GetSamplePos(VTerrain* pTerrain, int x, int y, VisVector_cl* pResult)
    {
        pResult->x = 0f;
        pResult->y = 0f;
        pResult->z = 0f;
    }

    internal static int VBaseMesh_GetVertexCount(VBaseMesh* mesh)
    {
        return mesh->m_iVertexCount;
    }

    internal static void VBaseMesh_GetVertexPosition(VBaseMesh* mesh, int iIndex, VisVector_cl* pResult)
    {
        pResult->x = mesh->m_pPositions[iIndex * 3];
        pResult->y = mesh->m_pPositions[iIndex * 3 + 1];
        pResult->z = mesh->m_pPositions[iIndex * 3 + 2];
    }

    internal static int VBaseMesh_GetTriangleCount(VBaseMesh* mesh)
    {
        return mesh->m_iTriangleCount;
    }

    internal static void VBaseMesh_GetTriangleIndices(VBaseMesh* mesh, int iIndex, int* a, int* b, int* c)
    {
        *a = mesh->m_pIndices[iIndex * 3];
        *b = mesh->m_pIndices[iIndex * 3 + 1];
        *c = mesh->m_pIndices[iIndex * 3 + 2];
    }

    internal static void VArchive_Close(VArchive* archive)
    {
    }
}
