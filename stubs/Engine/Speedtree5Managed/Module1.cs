// Stand-in for the native engine: the SpeedTree 5 engine plug-in's calls that Speedtree5Managed's Module1 makes.
using System;

namespace Speedtree5Managed
{
    internal static unsafe partial class Module1
    {
        static void* s_pPlugin;

        /// <summary>How often the plug-in was initialised and not yet de-initialised.</summary>
        internal static int s_iPluginInitCount;

        /// <summary>The engine's SpeedTree 5 plug-in; the same one on every call.</summary>
        internal static void* GetEnginePlugin_Speedtree5EnginePlugin()
        {
            if (s_pPlugin == null)
                s_pPlugin = EngineStandIn.Alloc(64);
            return s_pPlugin;
        }

        /// <summary>Initialises the plug-in (registers it with the engine).</summary>
        internal static void go(void* pPlugin)
        {
            s_iPluginInitCount++;
        }

        /// <summary>De-initialises the plug-in.</summary>
        internal static void gn(void* pPlugin)
        {
            s_iPluginInitCount--;
        }

        internal static VSpeedTreeGroupCollection* VSpeedTreeGroupCollection_New()
        {
            VSpeedTreeGroupCollection* pGroups = EngineStandIn.New<VSpeedTreeGroupCollection>();
            pGroups->m_iVisibleBitMask = 0xffffffff;
            return pGroups;
        }

        /// <summary>delete pGroups (the stand-in's memory is kept until the process ends).</summary>
        internal static void VSpeedTreeGroupCollection_Delete(VSpeedTreeGroupCollection* pGroups)
        {
        }

        /// <summary>Removes all model groups and their instances.</summary>
        internal static void VSpeedTreeGroupCollection_Clear(VSpeedTreeGroupCollection* pGroups)
        {
            pGroups->m_iGroupCount = 0;
            pGroups->m_iInstanceCount = 0;
        }

        /// <summary>Adds a group of iCount instances of the model file; returns its index.</summary>
        internal static int VSpeedTreeGroupCollection_AddGroup(VSpeedTreeGroupCollection* pGroups, sbyte* szModelFile, int iCount)
        {
            pGroups->m_iInstanceCount += iCount;
            return pGroups->m_iGroupCount++;
        }

        /// <summary>Places one instance of a model group (the stand-in renders nothing).</summary>
        internal static void VSpeedTreeGroupCollection_SetInstance(VSpeedTreeGroupCollection* pGroups, int iGroup, int iInstance, float x, float y, float z, float yaw, float pitch, float roll, float fScaling)
        {
        }

        /// <summary>Samples the light grid at the position for the colors of all trees.</summary>
        internal static void VSpeedTreeGroupCollection_UpdateLightGridColors(VSpeedTreeGroupCollection* pGroups, float x, float y, float z)
        {
            pGroups->m_fLightGridSampleX = x;
            pGroups->m_fLightGridSampleY = y;
            pGroups->m_fLightGridSampleZ = z;
        }
    }
}
