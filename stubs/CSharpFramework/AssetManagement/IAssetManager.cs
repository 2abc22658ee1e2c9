// Stand-in for the editor framework: the asset management the editor uses, and what it tells of one asset.
using System;

namespace CSharpFramework.AssetManagement
{
  public abstract partial class IAssetManager
  {
  }

  public class AssetInfo
  {
    /// <summary>The native resource; zero if there is none.</summary>
    public IntPtr NativePtr = IntPtr.Zero;
    public string FileName;
    public string AssetType;
    public int ResourceSysMemSize;
    public int ResourceGPUMemSize;
  }

  public static class AssetManager
  {
    /// <summary>The asset type of the resources of an engine resource manager: "ResourceManager | name".</summary>
    public static string CreateResourceManagerAssetType(string managerName)
    {
      return "ResourceManager | " + managerName;
    }
  }
}
