/*
 * Builds a managed AssetInfo snapshot from a native resource. It records the resource pointer and
 * file name, an asset type derived from the resource manager's name when there is one, and the
 * current system and GPU memory sizes.
 */
using System;

using CSharpFramework;
using CSharpFramework.Scene;
using CSharpFramework.Serialization;
using CSharpFramework.Math;
using CSharpFramework.AssetManagement;

namespace ManagedFramework
{
    /// <summary>
    /// Interface for Vision-specific asset management
    /// </summary>
    public abstract class VisionAssetManager : CSharpFramework.AssetManagement.IAssetManager
    {
        #region Function to create an AssetInfo

        /// <summary>
        /// Converts a native resource into an managed AssetInfo class
        /// </summary>
        public static unsafe AssetInfo GetResourceInfo(VManagedResource* pResource)
        {
            if (pResource == null)
                return null;

            AssetInfo assetInfo = new AssetInfo();
            assetInfo.NativePtr = (IntPtr)pResource;
            assetInfo.FileName = ConversionUtils.VStringToString(pResource->FileName);
            // A resource without a resource manager keeps AssetInfo's default AssetType.
            if (pResource->pResourceManager != null)
                assetInfo.AssetType = AssetManager.CreateResourceManagerAssetType(ConversionUtils.VStringToString(pResource->pResourceManager->m_szManagerName));
            // System and GPU memory are queried separately, each through its own memory type, at
            // the moment of the call.
            assetInfo.ResourceSysMemSize = pResource->GetCurrentResourceSize(VResourceMemoryType_e.VRESMEMTYPE_SYSTEM);
            assetInfo.ResourceGPUMemSize = pResource->GetCurrentResourceSize(VResourceMemoryType_e.VRESMEMTYPE_GPU);

            return assetInfo;
        }
        #endregion

    }
}
