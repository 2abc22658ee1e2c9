/*
 * Tests the Wii display that a ShaderResource offers the property grid. The test reaches the
 * display the way the grid does, through TypeDescriptor and the type converters. It then checks
 * that the sampler and parameter properties are views onto the resource's own collections, both
 * for reading and for setting.
 */
using System.Collections;
using System.ComponentModel;
using NUnit.Framework;
using ShaderEditorBase.Shader;

namespace ShaderEditorBase.Tests
{
  [TestFixture]
  public class ShaderResourceDisplayTests
  {
    static ShaderResource CreateResource()
    {
      // Two pixel shader samplers and one mapped parameter give the converters a count and a name
      // to show.
      ShaderResource resource = new ShaderResource("Lava");
      StateGroupSampler diffuse = new StateGroupSampler();
      diffuse.SamplerName = "BaseTexture";
      diffuse.eTextureType = TextureType_e.TT_COLOR;
      StateGroupSampler glow = new StateGroupSampler();
      glow.SamplerName = "GlowMap";
      glow.eTextureType = TextureType_e.Custom_Texture;
      resource.Sampler_PS.Add(diffuse);
      resource.Sampler_PS.Add(glow);
      ShaderResource.MappedParameter tint = new ShaderResource.MappedParameter();
      tint.Name = "Tint";
      tint.DefaultValue = "1,0.5,0,1";
      resource.MappedParameters_PS = new ShaderResource.MappedParameter[] { tint };
      return resource;
    }

    [Test]
    public void TheWiiDisplayShowsAndEditsTheResourcesSamplersAndParameters()
    {
      ShaderResource resource = CreateResource();

      // The property grid reaches the display through the resource's expandable Wii property.
      PropertyDescriptor wiiProperty = TypeDescriptor.GetProperties(resource)["Wii"];
      object display = wiiProperty.GetValue(resource);
      Assert.That(wiiProperty.Converter.GetPropertiesSupported(), Is.True);
      PropertyDescriptorCollection wii = wiiProperty.Converter.GetProperties(null, display, null);

      PropertyDescriptor samplers = wii["Sampler"];
      object samplerList = samplers.GetValue(display);
      Assert.That(samplerList, Is.SameAs(resource.Sampler_PS));
      // The list converter shows a count, here "2 samplers", and its sub-properties are named
      // after each SamplerName.
      Assert.That(samplers.Converter.ConvertToString(samplerList), Is.EqualTo("2 samplers"));
      PropertyDescriptorCollection entries = samplers.Converter.GetProperties(null, samplerList, null);
      Assert.That(entries["GlowMap"].GetValue(samplerList), Is.SameAs(resource.Sampler_PS[1]));

      PropertyDescriptor exposed = wii["ExposedParameters"];
      // With one mapped parameter, the text shown is its name, Tint.
      Assert.That(exposed.Converter.ConvertToString(exposed.GetValue(display)), Is.EqualTo("Tint"));

      // An edit through the display changes the resource.
      ArrayList replaced = new ArrayList();
      // Setting through the display puts this very list object into the resource, not a copy of
      // its entries.
      samplers.SetValue(display, replaced);
      Assert.That(resource.Sampler_PS, Is.SameAs(replaced));
    }
  }
}
