/*
 * Tests saving, loading and validating shader effect libraries through the static
 * ShaderLibManager. SetUp makes a new temporary directory the EditorManager project, so names such
 * as Library.ShaderLib resolve inside it, and it resets the shared progress state. TearDown
 * restores the previous project and deletes the directory. CreateLibrary builds one effect whose
 * technique uses the library's own shader as its pass; the tests save it, load it back or validate
 * that shader. CollectingLog captures validation messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CSharpFramework;
using ManagedBase.LogManaged;
using NUnit.Framework;
using ShaderEditorBase.Shader;
using ShaderEditorManaged;

namespace ShaderEditorManaged.Tests
{
  [TestFixture]
  public class ShaderLibManagerTests
  {
    /// <summary>
    /// Keeps each message's type and text in arrival order and drops indentation and tag, so tests
    /// can compare the exact sequence.
    /// </summary>
    class CollectingLog : LogInterface
    {
      public List<KeyValuePair<LogMsgType, string>> Messages = new List<KeyValuePair<LogMsgType, string>>();

      public void HandleLogMessage(LogMsgType MsgType, string sText, int iIndentation, string sTag)
      {
        Messages.Add(new KeyValuePair<LogMsgType, string>(MsgType, sText));
      }
    }

    string _ProjectDir;
    EditorProject _PreviousProject;

    [SetUp]
    public void SetUp()
    {
      // A unique directory per test keeps runs from sharing files, and TearDown's recursive delete
      // removes whatever the test saved.
      _ProjectDir = Path.Combine(Path.GetTempPath(), "ShaderLibTests_" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(_ProjectDir);
      _PreviousProject = EditorManager.Project;
      EditorManager.Project = new EditorProject(_ProjectDir);
      // Progress is process-wide, so resetting it keeps the abort test from leaking into later
      // tests.
      EditorManager.Progress.WantsAbort = false;
      EditorManager.Progress.Percentage = 0;
    }

    [TearDown]
    public void TearDown()
    {
      EditorManager.Project = _PreviousProject;
      Directory.Delete(_ProjectDir, true);
    }

    static ShaderEffectLib CreateLibrary(out ShaderResource resource)
    {
      ShaderEffectLib lib = new ShaderEffectLib("Library.ShaderLib");
      resource = new ShaderResource("Lava");
      // The sources hold CRLF breaks and the characters < and &&, so the load-back comparison
      // covers multi-line text that XML must escape.
      resource.VertexShaderSource = "float4 vs_main(float4 p : POSITION) : POSITION\r\n{\r\n  return p;\r\n}\r\n";
      resource.PixelShaderSource = "float4 ps_main() : COLOR { return float4(1, 0.5, 0, 1); } // a < b && c";
      lib.AddShader(resource);

      ShaderEffect effect = new ShaderEffect("Lava");
      ShaderTechnique technique = new ShaderTechnique("Lava");
      // The pass is the same object as the library's shader, so after loading it must be the same
      // instance as loaded.Shaders[0].
      technique.Passes.Add(resource);
      effect.AddTechnique(technique);
      lib.AddEffect(effect);
      return lib;
    }

    [Test]
    public void ASavedLibraryLoadsAgainWithItsShaders()
    {
      ShaderResource resource;
      ShaderEffectLib lib = CreateLibrary(out resource);
      ShaderEffect effect = (ShaderEffect)lib.Effects[0];
      ((ShaderTechnique)effect.Techniques[0]).PassType = PassType_e.TransparentPass;
      effect.Parameter.Add(new ShaderEffectParam("GlowColor", ValueType_e.VT_FLOAT3, "1,0.5,0"));
      resource.TargetPlatforms = TargetPlatformSupport_e.TPS_MS_DX9 | TargetPlatformSupport_e.TPS_MS_DX11;
      resource.PixelShaderMinimumTarget = PixelShaderModel_e.PS_20b;
      resource.StreamMask = StreamBits_e.STATIC_BITS | StreamBits_e.STREAM_TANGENT;
      resource.TrackingMask = TrackingBits_e.TB_MASK_ENABLE;
      resource.BlendState.BlendEnable = true;
      resource.BlendState.DestinationBlend = BlendMode_e.InvSrcAlpha;
      resource.DepthStencilState.DepthWriteEnable = false;
      resource.RasterizerState.CullMode = CullMode_e.None;
      resource.TesselationState.TesselationFactor = 2.5f;
      StateGroupSampler sampler = new StateGroupSampler();
      sampler.SamplerName = "GlowMap";
      sampler.eTextureType = TextureType_e.Custom_Texture;
      sampler.CustomTextureFilename = @"Textures\glow.dds";
      sampler.TextureAddressModeV = TextureAddressMode_e.Clamp;
      sampler.FilterMode = FilterMode_e.Anisotropic;
      sampler.TextureIndex = 2;
      resource.Sampler_PS.Add(sampler);
      ShaderResource.MappedParameter tint = new ShaderResource.MappedParameter();
      tint.Name = "Tint";
      tint.ValueType = ValueType_e.VT_FLOAT4;
      tint.DefaultValue = "1,1,1,0.5";
      resource.MappedParameters_PS = new ShaderResource.MappedParameter[] { tint };

      // The save compiles for DX9 only, with no flags and no progress reporting. The file is then
      // loaded by its project-relative name.
      Assert.That(ShaderLibManager.SaveShaderLibrary(lib, lib.Filename, null, CompileFlags_e.CF_NONE, TargetPlatformSupport_e.TPS_MS_DX9, false), Is.True);
      ShaderEffectLib loaded = ShaderLibManager.LoadShaderLibrary(lib.Filename, true);

      Assert.That(loaded.Filename, Is.EqualTo("Library.ShaderLib"));
      ShaderEffect loadedEffect = (ShaderEffect)loaded.Effects[0];
      ShaderTechnique loadedTechnique = (ShaderTechnique)loadedEffect.Techniques[0];
      ShaderResource res = (ShaderResource)loadedTechnique.Passes[0];
      // The loaded pass refers to the loaded library shader itself, not to a separate copy.
      Assert.That(res, Is.SameAs(loaded.Shaders[0]));
      Assert.That(loadedEffect.Name, Is.EqualTo("Lava"));
      Assert.That(loadedTechnique.Name, Is.EqualTo("Lava"));
      Assert.That(loadedTechnique.PassType, Is.EqualTo(PassType_e.TransparentPass));
      ShaderEffectParam param = (ShaderEffectParam)loadedEffect.Parameter[0];
      Assert.That(new object[] { param.Name, param.ValueType, param.DefaultValue }, Is.EqualTo(new object[] { "GlowColor", ValueType_e.VT_FLOAT3, "1,0.5,0" }));

      Assert.That(res.Name, Is.EqualTo("Lava"));
      Assert.That(res.VertexShaderSource, Is.EqualTo(resource.VertexShaderSource));
      Assert.That(res.PixelShaderSource, Is.EqualTo(resource.PixelShaderSource));
      // VertexShaderEntry was never set, yet it loads as vs_main, the function in the vertex
      // source.
      Assert.That(res.VertexShaderEntry, Is.EqualTo("vs_main"));
      Assert.That(res.TargetPlatforms, Is.EqualTo(resource.TargetPlatforms));
      Assert.That(res.PixelShaderMinimumTarget, Is.EqualTo(PixelShaderModel_e.PS_20b));
      Assert.That(res.StreamMask, Is.EqualTo(resource.StreamMask));
      Assert.That(res.TrackingMask, Is.EqualTo(TrackingBits_e.TB_MASK_ENABLE));
      Assert.That(res.BlendState.BlendEnable, Is.True);
      Assert.That(res.BlendState.DestinationBlend, Is.EqualTo(BlendMode_e.InvSrcAlpha));
      Assert.That(res.DepthStencilState.DepthWriteEnable, Is.False);
      Assert.That(res.RasterizerState.CullMode, Is.EqualTo(CullMode_e.None));
      Assert.That(res.TesselationState.TesselationFactor, Is.EqualTo(2.5f));

      StateGroupSampler s = (StateGroupSampler)res.Sampler_PS[0];
      // U was never set and comes back as Wrap, while the Clamp set on V survives. TextureIndex is
      // compared as 2u because it is unsigned.
      Assert.That(new object[] { s.SamplerName, s.eTextureType, s.CustomTextureFilename, s.TextureAddressModeU, s.TextureAddressModeV, s.FilterMode, s.TextureIndex },
        Is.EqualTo(new object[] { "GlowMap", TextureType_e.Custom_Texture, @"Textures\glow.dds", TextureAddressMode_e.Wrap, TextureAddressMode_e.Clamp, FilterMode_e.Anisotropic, 2u }));
      Assert.That(res.MappedParameters_PS.Length, Is.EqualTo(1));
      Assert.That(new object[] { res.MappedParameters_PS[0].Name, res.MappedParameters_PS[0].ValueType, res.MappedParameters_PS[0].DefaultValue },
        Is.EqualTo(new object[] { "Tint", ValueType_e.VT_FLOAT4, "1,1,1,0.5" }));
    }

    [Test]
    public void ARemovedEffectAndShaderStayOutOfTheSavedLibrary()
    {
      ShaderResource resource;
      ShaderEffectLib lib = CreateLibrary(out resource);
      ShaderResource second = new ShaderResource("Ice");
      ShaderEffect secondEffect = new ShaderEffect("Ice");
      lib.AddShader(second);
      lib.AddEffect(secondEffect);
      // Removing the pair that CreateLibrary added leaves only Ice to be saved.
      lib.RemoveEffect((ShaderEffect)lib.Effects[0]);
      lib.RemoveShader(resource);

      ShaderLibManager.SaveShaderLibrary(lib, lib.Filename, null, CompileFlags_e.CF_NONE, TargetPlatformSupport_e.TPS_MS_DX9, false);
      ShaderEffectLib loaded = ShaderLibManager.LoadShaderLibrary(lib.Filename, true);

      Assert.That(loaded.Effects.Count, Is.EqualTo(1));
      Assert.That(((ShaderEffect)loaded.Effects[0]).Name, Is.EqualTo("Ice"));
      Assert.That(loaded.Shaders.Count, Is.EqualTo(1));
      Assert.That(((ShaderResource)loaded.Shaders[0]).Name, Is.EqualTo("Ice"));
    }

    [Test]
    public void LoadingRules()
    {
      // A missing file and a file without a shader library root both load as null rather than
      // throwing.
      Assert.That(ShaderLibManager.LoadShaderLibrary("Missing.ShaderLib", true), Is.Null);

      File.WriteAllText(Path.Combine(_ProjectDir, "Other.xml"), "<Material/>");
      Assert.That(ShaderLibManager.LoadShaderLibrary("Other.xml", true), Is.Null);

      // A pass naming a shader the library lacks loads as a null entry, and a repeated parameter
      // name (in any letter case) replaces the earlier one.
      File.WriteAllText(Path.Combine(_ProjectDir, "Edited.ShaderLib"),
        "<ShaderLib version=\"1\"><Effect name=\"Lava\">" +
        "<Param name=\"Glow\" type=\"VT_FLOAT\" default=\"1\"/><Param name=\"GLOW\" type=\"VT_FLOAT\" default=\"2\"/>" +
        "<Technique name=\"Lava\" passType=\"Auto\"><Pass shader=\"Gone\"/></Technique></Effect></ShaderLib>");
      ShaderEffectLib lib = ShaderLibManager.LoadShaderLibrary("Edited.ShaderLib", true);
      ShaderEffect effect = (ShaderEffect)lib.Effects[0];
      // The file defines no shader named Gone, yet the load goes on and keeps the pass as a null
      // entry.
      Assert.That(((ShaderTechnique)effect.Techniques[0]).Passes[0], Is.Null);
      Assert.That(effect.Parameter.Count, Is.EqualTo(1));
      // Glow and GLOW match when letter case is ignored, so the later default "2" wins and one
      // parameter remains.
      Assert.That(((ShaderEffectParam)effect.Parameter[0]).DefaultValue, Is.EqualTo("2"));
    }

    [Test]
    public void ValidationCompilesTheResourceForEachRequestedPlatform()
    {
      ShaderResource resource;
      ShaderEffectLib lib = CreateLibrary(out resource);
      resource.TargetPlatforms = TargetPlatformSupport_e.TPS_MS_DX9 | TargetPlatformSupport_e.TPS_MS_DX11 | TargetPlatformSupport_e.TPS_WII;
      CollectingLog log = new CollectingLog();

      // The requested set equals ShaderResource.AllCompiledPlatforms, which excludes TPS_WII. Only
      // the resource platforms inside that set are compiled, DX9 and then DX11, one log line each.
      bool success = ShaderLibManager.ValidateShaderResource(lib, resource, log, new ShaderDisassembleInfo(), CompileFlags_e.CF_NONE, (TargetPlatformSupport_e)743, false);

      Assert.That(success, Is.True);
      // Only the resource's own platforms that have compiled shaders: DX9 and DX11, not the Wii.
      Assert.That(log.Messages.ConvertAll(m => m.Value), Is.EqualTo(new[] { "Compiling shader 'Lava' for TPS_MS_DX9", "Compiling shader 'Lava' for TPS_MS_DX11" }));
    }

    [Test]
    public void ValidationFailsForAShaderWithoutCodeOrOutsideTheLibrary()
    {
      ShaderResource resource;
      ShaderEffectLib lib = CreateLibrary(out resource);
      CollectingLog log = new CollectingLog();

      // A shader outside the library fails, and so does one with an empty pixel source; each of
      // these logged calls writes one error.
      Assert.That(ShaderLibManager.ValidateShaderResource(lib, new ShaderResource("Stray"), log, null, CompileFlags_e.CF_NONE, TargetPlatformSupport_e.TPS_MS_DX9, false), Is.False);
      resource.PixelShaderSource = "";
      Assert.That(ShaderLibManager.ValidateShaderResource(lib, resource, log, null, CompileFlags_e.CF_NONE, TargetPlatformSupport_e.TPS_MS_DX9, false), Is.False);
      // Without a log (the controller's performance metrics) the result is the same.
      Assert.That(ShaderLibManager.ValidateShaderResource(lib, resource, null, null, CompileFlags_e.CF_NONE, TargetPlatformSupport_e.TPS_MS_DX9, false), Is.False);

      // The third call had no log, so exactly two messages were collected, and both are errors.
      Assert.That(log.Messages.TrueForAll(m => m.Key == LogMsgType.Error), Is.True);
      Assert.That(log.Messages.Count, Is.EqualTo(2));
    }

    [Test]
    public void ALongSaveReportsProgressAndStopsWhenAborted()
    {
      ShaderResource resource;
      ShaderEffectLib lib = CreateLibrary(out resource);

      // With progress enabled, a successful save ends at 100 percent.
      Assert.That(ShaderLibManager.SaveShaderLibrary(lib, lib.Filename, null, CompileFlags_e.CF_NONE, (TargetPlatformSupport_e)743, true), Is.True);
      Assert.That(EditorManager.Progress.Percentage, Is.EqualTo(100.0f));

      // The earlier file is deleted, so the check below shows whether the aborted save wrote one.
      File.Delete(Path.Combine(_ProjectDir, lib.Filename));
      // An abort already requested makes the save return false without writing the file.
      EditorManager.Progress.WantsAbort = true;
      Assert.That(ShaderLibManager.SaveShaderLibrary(lib, lib.Filename, null, CompileFlags_e.CF_NONE, (TargetPlatformSupport_e)743, true), Is.False);
      Assert.That(File.Exists(Path.Combine(_ProjectDir, lib.Filename)), Is.False);
    }
  }
}
