// Stand-in for the editor framework: the materials of a mesh or model file, as the material editor lists them.
using System;
using System.Collections.Generic;

namespace CSharpFramework.Scene
{
  public class Material
  {
    public Material(IMaterialProvider owner, string name)
    {
      Owner = owner;
      Name = name;
    }

    public IMaterialProvider Owner { get; private set; }

    public string Name { get; set; }

    /// <summary>The native surface; zero if there is none.</summary>
    public IntPtr NativePtr = IntPtr.Zero;

    /// <summary>The shader assignment; null while the material uses its default shader.</summary>
    public ShaderEffectConfig Shader { get; set; }

    public ManagedBase.LightingMethod_e LightingMethod { get; set; }

    public string BaseTexture { get; set; } = "";

    public string SpecularMapTexture { get; set; } = "";

    public string NormalmapTexture { get; set; } = "";

    public bool IsActive { get; set; }

    /// <summary>Assigns the shader effect.</summary>
    public void SetShader(ShaderEffectConfig config)
    {
      Shader = config;
    }

    /// <summary>Hands the shader to the engine's surface (the stand-in engine has none).</summary>
    public void UpdateCoreShader(bool bForceUpdate)
    {
    }

    /// <summary>Hands the material properties to the engine's surface (the stand-in engine has none).</summary>
    public void UpdateCoreMaterial(bool bForceUpdate)
    {
    }
  }

  public abstract class IMaterialProvider : IDisposable
  {
    List<Material> _materials = new List<Material>();

    protected IMaterialProvider() : this((string)null)
    {
    }

    protected IMaterialProvider(string name)
    {
      Name = name;
    }

    public string Name { get; private set; }

    public virtual string DisplayName
    {
      get { return Name; }
    }

    public virtual string CategoryName
    {
      get { return ""; }
    }

    public virtual bool SupportsVariants
    {
      get { return true; }
    }

    /// <summary>The provider whose variant this one is; null if it is none.</summary>
    public IMaterialProvider VariantOwner { get; set; }

    public int MaterialCount
    {
      get { return _materials.Count; }
    }

    public List<Material> MaterialList
    {
      get { return _materials; }
    }

    /// <summary>Replaces the materials by iCount new ones.</summary>
    protected void AllocateMaterials(int iCount)
    {
      _materials.Clear();
      for (int i = 0; i < iCount; i++)
        _materials.Add(new Material(this, "Material" + i));
    }

    public virtual Material FindMaterialByNativePtr(IntPtr nativeSrf)
    {
      return _materials.Find(m => m.NativePtr == nativeSrf && nativeSrf != IntPtr.Zero);
    }

    /// <summary>Writes the material assignment back to the file; false if that failed.</summary>
    public virtual bool SaveMaterialInfo()
    {
      return false;
    }

    public virtual void DisposeObject()
    {
      _materials.Clear();
    }

    public void Dispose()
    {
      DisposeObject();
    }
  }
}
