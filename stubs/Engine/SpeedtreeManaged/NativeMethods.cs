// Stand-in for the native engine: the tree engine plug-in (SpeedtreeEnginePlugin), the engine (Vision) and its base library (vBase) behind SpeedtreeManaged's NativeMethods.
using System;
using System.Runtime.InteropServices;

static partial class NativeMethods
{
    /// <summary>The wind phase of one full wind cycle (radians); a tree's offset is a share of it.</summary>
    internal static readonly double j = 2.0 * Math.PI;

    /// <summary>
    /// What the libraries do for the DllImport declarations the jobs call (NativeLibraryStandIn binds
    /// them by name).
    /// </summary>
    [NativeLibraryStandIn("SpeedtreeEnginePlugin", "Vision", "vBase")]
    internal static unsafe class StandIn
    {
        static IVisPlugin_cl* s_pPlugin;
        static VTreeManager* s_pManager;

        internal static IVisPlugin_cl* GetEnginePlugin_SpeedtreeEnginePlugin()
        {
            if (s_pPlugin == null)
                s_pPlugin = EngineStandIn.New<IVisPlugin_cl>();
            return s_pPlugin;
        }

        internal static void* VBaseAlloc_rel(uint p0)
        {
            return EngineStandIn.Alloc(p0);
        }

        internal static void VBaseDealloc_rel(void* p0)
        {
            Marshal.FreeHGlobal((IntPtr)p0);
        }

        internal static VTreeManager* VTreeManager_GetManager()
        {
            if (s_pManager == null)
            {
                s_pManager = EngineStandIn.New<VTreeManager>();
                s_pManager->m_ppModels = (VTreeModel**)EngineStandIn.Alloc(64 * sizeof(VTreeModel*));
            }
            return s_pManager;
        }

        /// <summary>The model of the file, loaded on the first request (the stand-in reads no file).</summary>
        internal static VTreeModel* VTreeManager_Find(VTreeManager* p0, byte* p1)
        {
            string filename = Marshal.PtrToStringAnsi((IntPtr)p1);
            for (int i = 0; i < p0->m_iModelCount; i++)
            {
                if (Marshal.PtrToStringAnsi((IntPtr)p0->m_ppModels[i]->m_szFilename) == filename)
                    return p0->m_ppModels[i];
            }
            VTreeModel* pModel = EngineStandIn.New<VTreeModel>();
            for (int i = 0; i < filename.Length && i < 259; i++)
                pModel->m_szFilename[i] = (byte)filename[i];
            if (p0->m_iModelCount >= 64 && (p0->m_iModelCount & (p0->m_iModelCount - 1)) == 0)
            {
                // the table is full: twice the slots
                VTreeModel** ppModels = (VTreeModel**)EngineStandIn.Alloc(2 * p0->m_iModelCount * sizeof(VTreeModel*));
                for (int i = 0; i < p0->m_iModelCount; i++)
                    ppModels[i] = p0->m_ppModels[i];
                p0->m_ppModels = ppModels;
            }
            p0->m_ppModels[p0->m_iModelCount++] = pModel;
            return pModel;
        }

        /// <summary>Builds a tree of the model in p0 at the position and orientation, visible everywhere.</summary>
        internal static VTreeObject* VTreeModel_CreateObjectInstance(VTreeObject* p0, VTreeModel* p1, VisVector_cl* p2, VVertex3f* p3)
        {
            p0->m_pModel = p1;
            p0->m_base.m_vPosition = new hkvVec3(p2->x, p2->y, p2->z);
            p0->m_base.m_vOrientation = new hkvVec3(p3->x, p3->y, p3->z);
            p0->m_fScaling = 1.0f;
            p0->m_iVisibleBitMask = -1;
            return p0;
        }

        internal static void VTreeObject_SetPosition(VTreeObject* p0, VisVector_cl* p1)
        {
            p0->m_base.m_vPosition = new hkvVec3(p1->x, p1->y, p1->z);
        }

        internal static void VTreeObject_SetOrientation(VTreeObject* p0, float p1, float p2, float p3)
        {
            p0->m_base.m_vOrientation = new hkvVec3(p1, p2, p3);
        }

        internal static void VTreeObject_SetScaling(VTreeObject* p0, float p1)
        {
            p0->m_fScaling = p1;
        }

        /// <summary>The stand-in animates no wind.</summary>
        internal static void VTreeObject_UpdateWindMatrix(VTreeObject* p0)
        {
        }
    }
}
