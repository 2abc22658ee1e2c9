using System;
using NUnit.Framework;
using ShaderEditorBase.Shader;

namespace ShaderEditorBase.Tests
{
  /// <summary>
  /// The visual shader editor casts numbers to these enums and parses names from its node
  /// definitions and .vsx files.
  /// </summary>
  [TestFixture]
  public class ShaderEnumTests
  {
    [Test]
    public void TheDefaultSamplerTypeIsAPlainTwoDimensionalTexture()
    {
      // (TextureType_e)5 registers standard sampler hints in the preview, which loads every
      // type but Cubemap and Texture3D as a 2D texture.
      Assert.That((TextureType_e)5, Is.EqualTo(TextureType_e.D2));
    }

    [Test]
    public void SamplerHintsParseToTheirOwnTextureTypes()
    {
      string[] hints = { "Custom_Texture", "Cubemap", "Texture3D", "Auxiliary_Texture", "TT_COLOR", "TT_NORMAL", "TT_SPECULAR" };
      TextureType_e[] types = Array.ConvertAll(hints, h => (TextureType_e)Enum.Parse(typeof(TextureType_e), h));

      Assert.That(types, Is.Unique);
      Assert.That(types[1], Is.EqualTo(TextureType_e.Cubemap));
      Assert.That(types[2], Is.EqualTo(TextureType_e.Texture3D));
      // A texture-type name round-trips, as the controller matches hints against ToString().
      Assert.That(TextureType_e.TT_NORMAL.ToString(), Is.EqualTo("TT_NORMAL"));
    }

    [Test]
    public void SavingForAllPlatformsCompilesEveryPlatformWithShaderCode()
    {
      TargetPlatformSupport_e all = (TargetPlatformSupport_e)743;
      Assert.That(all, Is.EqualTo(ShaderResource.AllCompiledPlatforms));
      Assert.That(all.HasFlag(TargetPlatformSupport_e.TPS_MS_DX9), Is.True);
      Assert.That(all.HasFlag(TargetPlatformSupport_e.TPS_WII), Is.False);
      // Every bit of the set is a named platform.
      TargetPlatformSupport_e named = TargetPlatformSupport_e.TPS_NONE;
      foreach (TargetPlatformSupport_e p in Enum.GetValues(typeof(TargetPlatformSupport_e)))
        if (p != TargetPlatformSupport_e.TPS_WII)
          named |= p;
      Assert.That(named, Is.EqualTo(all));
    }

    [Test]
    public void PassTypesOfOldShadersParse()
    {
      // The names that old files' Pre_Basepass and Post_Basepass are mapped to.
      Assert.That(Enum.Parse(typeof(PassType_e), "Auto"), Is.EqualTo(PassType_e.Auto));
      Assert.That(Enum.Parse(typeof(PassType_e), "TransparentPass"), Is.EqualTo(PassType_e.TransparentPass));
    }
  }
}
