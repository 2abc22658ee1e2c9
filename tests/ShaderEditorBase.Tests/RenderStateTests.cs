/*
 * Tests the XML attribute round trip of a shader resource's four render states. WriteAndReadBack
 * writes every state onto one Material element and parses it back, so all four states share one
 * attribute collection. Attributes parses a hand-written element instead. The tests cover a full
 * round trip, missing attributes, an unreadable enum name and numbers written the same under any
 * culture.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using NUnit.Framework;
using ShaderEditorBase.Shader;

namespace ShaderEditorBase.Tests
{
  [TestFixture]
  public class RenderStateTests
  {
    static XmlAttributeCollection WriteAndReadBack(ShaderResource resource)
    {
      StringWriter text = new StringWriter();
      // The states write attributes only, so an element must be open around the calls. Disposing
      // the writer flushes the text before it is parsed.
      using (XmlWriter writer = XmlWriter.Create(text))
      {
        writer.WriteStartElement("Material");
        resource.BlendState.WriteAttributesToXML(writer);
        resource.DepthStencilState.WriteAttributesToXML(writer);
        resource.RasterizerState.WriteAttributesToXML(writer);
        resource.TesselationState.WriteAttributesToXML(writer);
        writer.WriteEndElement();
      }
      XmlDocument doc = new XmlDocument();
      doc.LoadXml(text.ToString());
      // Only the root's attributes are returned, which is all ReadAttributesFromXML takes.
      return doc.DocumentElement.Attributes;
    }

    static XmlAttributeCollection Attributes(string xml)
    {
      XmlDocument doc = new XmlDocument();
      doc.LoadXml(xml);
      return doc.DocumentElement.Attributes;
    }

    [Test]
    public void EachRenderStateReadsBackWhatItWrote()
    {
      ShaderResource source = new ShaderResource("Water");
      // Each state gets enum or bool values, and the rasterizer and tessellation states also get
      // floats, so both kinds of parsing are exercised.
      source.BlendState.BlendEnable = true;
      source.BlendState.SourceBlend = BlendMode_e.SrcAlpha;
      source.BlendState.DestinationBlend = BlendMode_e.InvSrcAlpha;
      source.BlendState.BlendOperation = BlendOperation_e.ReverseSubtract;
      source.DepthStencilState.DepthTestEnable = false;
      source.DepthStencilState.DepthWriteEnable = false;
      source.DepthStencilState.DepthComparison = ComparisonFunc_e.Greater;
      source.RasterizerState.CullMode = CullMode_e.None;
      source.RasterizerState.FillMode = FillMode_e.Wireframe;
      source.RasterizerState.DepthBias = 0.25f;
      source.TesselationState.TesselationEnable = true;
      source.TesselationState.TesselationFactor = 3.5f;

      // A separate resource reads the attributes, so its values can only come from the XML.
      ShaderResource target = new ShaderResource("Water");
      XmlAttributeCollection attributes = WriteAndReadBack(source);
      target.BlendState.ReadAttributesFromXML(attributes);
      target.DepthStencilState.ReadAttributesFromXML(attributes);
      target.RasterizerState.ReadAttributesFromXML(attributes);
      target.TesselationState.ReadAttributesFromXML(attributes);

      Assert.That(target.BlendState.BlendEnable, Is.True);
      Assert.That(target.BlendState.SourceBlend, Is.EqualTo(BlendMode_e.SrcAlpha));
      Assert.That(target.BlendState.DestinationBlend, Is.EqualTo(BlendMode_e.InvSrcAlpha));
      Assert.That(target.BlendState.BlendOperation, Is.EqualTo(BlendOperation_e.ReverseSubtract));
      Assert.That(target.DepthStencilState.DepthTestEnable, Is.False);
      Assert.That(target.DepthStencilState.DepthWriteEnable, Is.False);
      Assert.That(target.DepthStencilState.DepthComparison, Is.EqualTo(ComparisonFunc_e.Greater));
      Assert.That(target.RasterizerState.CullMode, Is.EqualTo(CullMode_e.None));
      Assert.That(target.RasterizerState.FillMode, Is.EqualTo(FillMode_e.Wireframe));
      Assert.That(target.RasterizerState.DepthBias, Is.EqualTo(0.25f));
      Assert.That(target.TesselationState.TesselationEnable, Is.True);
      Assert.That(target.TesselationState.TesselationFactor, Is.EqualTo(3.5f));
    }

    [Test]
    public void MissingAttributesKeepTheCurrentValues()
    {
      // A .vsx written before render states were stored holds none of their attributes.
      ShaderResource resource = new ShaderResource("Old");
      // Front is set first so the test can see it survive. The element has no CullMode but has
      // FillMode, plus a VertexShader attribute that the rasterizer state passes over.
      resource.RasterizerState.CullMode = CullMode_e.Front;
      resource.RasterizerState.ReadAttributesFromXML(Attributes("<Material VertexShader=\"Base\" FillMode=\"Wireframe\"/>"));

      Assert.That(resource.RasterizerState.CullMode, Is.EqualTo(CullMode_e.Front));
      Assert.That(resource.RasterizerState.FillMode, Is.EqualTo(FillMode_e.Wireframe));
    }

    [Test]
    public void AnUnreadableValueThrowsWithTheAttributeName()
    {
      ShaderResource resource = new ShaderResource("Broken");
      // Sometimes is no BlendMode_e name. The exception message is exactly the attribute name.
      FormatException ex = Assert.Throws<FormatException>(() =>
        resource.BlendState.ReadAttributesFromXML(Attributes("<Material SourceBlend=\"Sometimes\"/>")));
      Assert.That(ex.Message, Is.EqualTo("SourceBlend"));
    }

    [Test]
    public void NumbersAreWrittenTheSameInEveryCulture()
    {
      CultureInfo previous = Thread.CurrentThread.CurrentCulture;
      try
      {
        // de-DE would format 1.5 as 1,5, so reading back "1.5" shows the number is written with
        // invariant formatting.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        ShaderResource resource = new ShaderResource("Bias");
        resource.RasterizerState.DepthBias = 1.5f;
        XmlAttributeCollection attributes = WriteAndReadBack(resource);
        Assert.That(attributes.GetNamedItem("DepthBias").Value, Is.EqualTo("1.5"));

        // The value is read under a different culture than it was written in, and still parses
        // back to 1.5.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        ShaderResource target = new ShaderResource("Bias");
        target.RasterizerState.ReadAttributesFromXML(attributes);
        Assert.That(target.RasterizerState.DepthBias, Is.EqualTo(1.5f));
      }
      finally
      {
        // Restoring the culture in finally keeps a failed assert from leaving later tests in
        // de-DE.
        Thread.CurrentThread.CurrentCulture = previous;
      }
    }
  }
}
