/*
 * Static wrappers that pass editor requests to the native physics module: plugin start-up and
 * shutdown, the version string, simulation state, debug rendering, the visual debugger port, and
 * world settings. Most calls first fetch the module instance, then do nothing or return false when
 * there is none. The world settings methods copy fields between native parameter structs and
 * managed settings objects. Reads convert enums to int and integer flags to bool, and writes cast
 * them back.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using CSharpFramework.Configuration;
using CSharpFramework;

namespace RalveLin
{
    /// <summary>
    ///  Main class to intialize and de-initialize the module
    /// </summary>
    public class ManagedModule
    {
        #region EditorManager methods
        /// <summary>
        /// Actual module initialization function: Initializes the engine plugin
        /// </summary>
        public static unsafe void InitManagedModule()
        {
            // Init and DeInit both pass the plugin handle returned by GetEnginePlugin_vHavok, so
            // they act on the same plugin.
            NativeMethods.InitEnginePlugin(NativeMethods.GetEnginePlugin_vHavok());
        }

        /// <summary>
        /// Actual module de-initialization function
        /// </summary>
        public static unsafe void DeInitManagedModule()
        {
            NativeMethods.DeInitEnginePlugin(NativeMethods.GetEnginePlugin_vHavok());
        }
        #endregion

        /// <summary>
        /// Get version information
        /// </summary>
        public static unsafe string GetVersionInfo()
        {
            // The native char pointer is read as an ANSI string and copied into a managed string.
            return Marshal.PtrToStringAnsi((IntPtr)NativeMethods.vHavokPhysicsModule_GetVersionString());
        }

        /// <summary>
        /// Query the scene simulation state
        /// </summary>
        public static unsafe bool IsSimulationRunning()
        {
            vHavokPhysicsModule* physicsModule = NativeMethods.vHavokPhysicsModule_GetInstance();
            // A null instance means there is no physics module, which is reported as not running.
            if (physicsModule != null)
            {
                return NativeMethods.vHavokPhysicsModule_IsSimulationRunning(physicsModule);
            }
            return false;
        }

        /// <summary>
        /// Start or stop simulation
        /// </summary>
        public static unsafe bool ToggleSimulation()
        {
            vHavokPhysicsModule* physicsModule = NativeMethods.vHavokPhysicsModule_GetInstance();
            if (physicsModule != null)
            {
                // The new state is the inverse of the current one and is passed explicitly. For
                // example, a running simulation passes false and returns false. With no module the
                // result is also false, so callers cannot tell that apart from a stopped
                // simulation.
                bool runSimulation = !NativeMethods.vHavokPhysicsModule_IsSimulationRunning(physicsModule);
                NativeMethods.vHavokPhysicsModule_ToggleSimulation(physicsModule, runSimulation);
                return runSimulation;
            }
            return false;
        }

        /// <summary>
        /// Enable debug rendering of physics rigid bodies and character controllers in the 3d views
        /// </summary>
        public static unsafe void EnableDebugRendering(bool bRigidBodies, bool bRagdolls, bool bCharacterControllers,
            bool bTriggerVolumes, bool bBlockerVolumes, bool bStaticMeshes)
        {
            vHavokPhysicsModule* physicsModule = NativeMethods.vHavokPhysicsModule_GetInstance();
            if (physicsModule != null)
            {
                // The six flags are forwarded in the same order they are declared.
                NativeMethods.vHavokPhysicsModule_EnableDebugRendering(physicsModule, bRigidBodies, bRagdolls, bCharacterControllers,
                    bTriggerVolumes, bBlockerVolumes, bStaticMeshes);
            }
        }

        /// <summary>
        /// Resets the world setup settings to match the default engine settings
        /// </summary>
        public static void ResetWorldSettings()
        {
            // Unlike the other calls, this one does not fetch or check the module instance first.
            NativeMethods.vHavokPhysicsModule_ResetWorldSettings();
        }

        /// <summary>
        /// Retrieves a copy of the current world setup settings
        /// </summary>
        public static void GetWorldSetupSettings(WorldSetupSettings worldSettings)
        {
            unsafe
            {
                // Fields are read straight from the native struct the module returns. The two
                // enum-like fields are stored as plain ints on the managed side.
                vHavokPhysicsModuleDefaultSetupWorldParams* nativeDesc = NativeMethods.vHavokPhysicsModule_GetWorldSetupSettings();
                worldSettings.m_havokToVisionScale = nativeDesc->m_fInternalToVisionScale;
                worldSettings.m_staticGeomMode = (int)nativeDesc->m_eStaticGeomMode;
                worldSettings.m_mergedStaticWeldingType = (int)nativeDesc->m_iMergedStaticWeldingType;
            }
        }
        /// <summary>
        /// Applies the given world setup settings, optionally synchronizing with all open scenes
        /// </summary>
        public static void SetWorldSetupSettings(WorldSetupSettings worldSettings, bool bSync)
        {
            unsafe
            {
                vHavokPhysicsModuleDefaultSetupWorldParams* nativeDesc = NativeMethods.vHavokPhysicsModule_GetWorldSetupSettings();
                // These writes go directly into the native struct, so the new values are held
                // natively even when bSync is false. bSync only decides whether the scale, the
                // sole value passed on, is also pushed through SetWorldSetupSettings.
                nativeDesc->m_fInternalToVisionScale = worldSettings.m_havokToVisionScale;
                nativeDesc->m_eStaticGeomMode = (hkvStaticGeometryMode)worldSettings.m_staticGeomMode;
                nativeDesc->m_iMergedStaticWeldingType = worldSettings.m_mergedStaticWeldingType;

                if (bSync)
                    NativeMethods.vHavokPhysicsModule_SetWorldSetupSettings(nativeDesc->m_fInternalToVisionScale);
            }
        }

        /// <summary>
        /// Retrieves a copy of the current world runtime settings
        /// </summary>
        public static void GetWorldRuntimeSettings(WorldRuntimeSettings worldSettings)
        {
            unsafe
            {
                vHavokPhysicsModuleDefaultRuntimeWorldParams* nativeDesc = NativeMethods.vHavokPhysicsModule_GetDefaultWorldRuntimeSettings();
                // Native flags are integers, and any nonzero value counts as true.
                worldSettings.m_broadPhaseSizeAuto = (nativeDesc->m_bBroadPhaseSizeAuto != 0);
                worldSettings.m_broadPhaseSizeManual = nativeDesc->m_fBroadPhaseSizeManual;
                worldSettings.m_gravityX = nativeDesc->m_fGravityX;
                worldSettings.m_gravityY = nativeDesc->m_fGravityY;
                worldSettings.m_gravityZ = nativeDesc->m_fGravityZ;
                worldSettings.m_diskShapeCaching = (nativeDesc->m_bDiskShapeCaching != 0);
                worldSettings.m_disableConstrainedBodiesCollisions = (nativeDesc->m_bDisableConstrainedBodiesCollisions != 0);
                worldSettings.m_enableLegacyCompoundShapes = (nativeDesc->m_bEnableLegacyCompoundShapes != 0);
                // Exactly 32 masks are copied, so worldSettings.m_collisionGroupMasks must hold at
                // least 32 entries or the indexing throws.
                for (int i = 0; i < 32; ++i)
                    worldSettings.m_collisionGroupMasks[i] = (uint)nativeDesc->m_iCollisionGroupMask[i];
                worldSettings.m_solverIterations = nativeDesc->m_iSolverIterations;
                worldSettings.m_solverHardness = nativeDesc->m_iSolverHardness;
            }
        }

        /// <summary>
        /// Sets the port for the Havok Visual Debugger
        /// </summary>
        public static unsafe void SetVisualDebuggerPort(int port)
        {
            vHavokPhysicsModule* physicsModule = NativeMethods.vHavokPhysicsModule_GetInstance();
            if (physicsModule != null)
            {
                // Without a module instance the port is silently not set.
                NativeMethods.vHavokPhysicsModule_SetVisualDebuggerPort(physicsModule, port);
            }
        }
    }
}
