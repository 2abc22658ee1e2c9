/*
 * Loads, compiles and saves shader libraries kept as XML files. LoadShaderLibrary resolves the
 * name, parses the file into a ShaderEffectLib and can hand the path on to the engine.
 * SaveShaderLibrary compiles every shader and then writes the whole library again;
 * ValidateShaderResource compiles a single one. In the file, all Shader elements come before the
 * Effect elements. Passes refer to shaders by name, and ReadLibraryFile reads every shader before
 * any effect, so each pass can be resolved. A single static listener is shared by every caller,
 * and only the activation and highlight switches reset it.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using CSharpFramework;
using ManagedBase.LogManaged;
using ShaderEditorBase.Shader;

namespace ShaderEditorManaged
{
  /////////////////////////////////////////////////////////////////////////
  // Disassembly of a compiled shader resource
  public class ShaderDisassembleInfo
  {
    /// <summary>Listing of the compiled vertex shader; null if none was made.</summary>
    public string VS_Source { get; set; }

    /// <summary>Listing of the compiled pixel shader; null if none was made.</summary>
    public string PS_Source { get; set; }
  }

  /////////////////////////////////////////////////////////////////////////
  // Shader library manager: loads and saves .ShaderLib files and compiles their shaders through
  // the engine's shader compiler.
  public static class ShaderLibManager
  {
    /// <summary>
    /// One instance for the whole editor; the only thing done with it here is Reset.
    /// </summary>
    static ShaderListener s_pListener = new ShaderListener();

    /// <summary>
    /// Reads a library file; null if it is missing or can't be read. A relative file name is
    /// taken relative to the project. bLoadInEngine also loads the library into the engine, so
    /// that materials can use its effects.
    /// </summary>
    public static ShaderEffectLib LoadShaderLibrary(string filename, bool bLoadInEngine)
    {
      // MakeAbsolute gives null for a null or empty name, so such a name returns null here too.
      string absPath = MakeAbsolute(filename);
      if (absPath == null || !File.Exists(absPath))
        return null;

      // The library is built with the name as passed, which may be relative, not with absPath.
      ShaderEffectLib pLib = new ShaderEffectLib(filename);
      try
      {
        // Any failure while parsing returns null and logs nothing, and the half-filled library is
        // dropped. Failures include malformed XML, a wrong root element, or an enum attribute that
        // Enum.Parse can't read.
        ReadLibraryFile(pLib, absPath);
      }
      catch (Exception)
      {
        return null;
      }

      // The engine gets the absolute path, and only after the editor-side parse has succeeded.
      if (bLoadInEngine)
        VShaderEffectLibManager.LoadShaderLibrary(absPath);
      return pLib;
    }

    /// <summary>
    /// Compiles every shader of the library for the given platforms and writes the library
    /// file. Compile errors go to the log and don't stop the save; false if the file can't be
    /// written or the user aborts. bShowProgress reports the progress in the editor.
    /// </summary>
    public static bool SaveShaderLibrary(ShaderEffectLib pLib, string filename, LogInterface pLog, CompileFlags_e eFlags, TargetPlatformSupport_e ePlatforms, bool bShowProgress)
    {
      string absPath = MakeAbsolute(filename);
      // A null library or an empty name gives false before anything is compiled.
      if (pLib == null || absPath == null)
        return false;

      ProgressWrapper pProgress = null;
      if (bShowProgress)
        pProgress = new ProgressWrapper(EditorManager.Progress);

      // The progress is reported before each shader, for example 0, 25, 50 and 75 for four
      // shaders, and 100 after the write. Because 100.0f is multiplied first, the division is in
      // floating point. An abort is checked before each shader and returns before the file is
      // touched.
      for (int i = 0; i < pLib.Shaders.Count; ++i)
      {
        if (pProgress != null)
        {
          pProgress.SetProgress(100.0f * i / pLib.Shaders.Count);
          pProgress.Update();
          if (pProgress.ShouldAbort())
            return false;
        }
        // The result is ignored, so a shader that doesn't compile is only logged and is still
        // saved. Every entry of Shaders must be a ShaderResource, or the cast throws outside the
        // try. No listing is collected here.
        CompileShaderResource((ShaderResource)pLib.Shaders[i], pLog, null, eFlags, ePlatforms, pProgress);
      }

      try
      {
        // Any exception from writing is logged with the path and the message, and gives false.
        WriteLibraryFile(pLib, absPath);
      }
      catch (Exception ex)
      {
        Log(pLog, LogMsgType.Error, "The shader library '" + absPath + "' could not be saved: " + ex.Message);
        return false;
      }

      // The final 100 is reported only after a successful write.
      if (pProgress != null)
      {
        pProgress.SetProgress(100.0f);
        pProgress.Update();
      }
      return true;
    }

    /// <summary>
    /// Compiles one shader of the library for the given platforms; true if it compiles.
    /// pInfo, if given, receives the listing of the first platform compiled.
    /// </summary>
    public static bool ValidateShaderResource(ShaderEffectLib pLib, ShaderResource pResource, LogInterface pLog, ShaderDisassembleInfo pInfo, CompileFlags_e eFlags, TargetPlatformSupport_e ePlatforms, bool bShowProgress)
    {
      // Null arguments give false without a log message.
      if (pLib == null || pResource == null)
        return false;

      // Only a shader that is contained in this library's Shaders collection is compiled;
      // otherwise an error is logged.
      if (!pLib.Shaders.Contains(pResource))
      {
        Log(pLog, LogMsgType.Error, "The shader '" + pResource.Name + "' is not part of the shader library '" + pLib.Filename + "'");
        return false;
      }

      ProgressWrapper pProgress = null;
      if (bShowProgress)
        pProgress = new ProgressWrapper(EditorManager.Progress);
      // Unlike the save, the compile result is returned here.
      return CompileShaderResource(pResource, pLog, pInfo, eFlags, ePlatforms, pProgress);
    }

    /// <summary>
    /// Reloads the effects of all libraries in the engine, so that materials use the saved
    /// shaders.
    /// </summary>
    public static void UpdateAllEffects()
    {
      // Reloads every library the engine has loaded, not only those loaded through this class.
      VShaderEffectLibManager.ReloadAllShaderLibs();
    }

    /// <summary>
    /// The shader editor is shown (true) or hidden; while hidden, no surfaces are kept for
    /// highlighting.
    /// </summary>
    public static void SetActivate(bool bStatus)
    {
      // Only hiding does anything: it resets the listener. Showing the editor changes nothing
      // here.
      if (!bStatus)
        s_pListener.Reset();
    }

    /// <summary>
    /// Highlights the selected surfaces (true) or none. The engine draws the highlight; here
    /// switching only drops the surfaces kept so far.
    /// </summary>
    public static void SetHighlightSelectedSurfaces(bool bStatus)
    {
      // bStatus is not read, so switching either way resets the listener.
      s_pListener.Reset();
    }

    #region Compiling

    /// <summary>
    /// Compiles the vertex and pixel programs for each selected platform and logs each failure. It
    /// returns false if any platform failed, and true when none is selected.
    /// </summary>
    static bool CompileShaderResource(ShaderResource pResource, LogInterface pLog, ShaderDisassembleInfo pInfo, CompileFlags_e eFlags, TargetPlatformSupport_e ePlatforms, ProgressWrapper pProgress)
    {
      // Only platforms that have compiled shaders are compiled for.
      TargetPlatformSupport_e eTargets = ePlatforms & pResource.TargetPlatforms & ShaderResource.AllCompiledPlatforms;
      // Only bits set in all three masks remain. For example, a request for two platforms on a
      // resource enabled for just one of them compiles only that one. If nothing remains, the
      // result is true with nothing compiled or logged.
      if (eTargets == TargetPlatformSupport_e.TPS_NONE)
        return true;

      // Both sources are needed; if either is missing, the call fails once before any platform is
      // tried.
      if (string.IsNullOrEmpty(pResource.VertexShaderSource) || string.IsNullOrEmpty(pResource.PixelShaderSource))
      {
        Log(pLog, LogMsgType.Error, "The shader '" + pResource.Name + "' has no vertex or pixel shader code");
        return false;
      }

      bool bResult = true;
      bool bListed = false;
      // Every named value of the enum that shares a bit with eTargets is compiled, in the order
      // Enum.GetValues returns them, which is by value.
      foreach (TargetPlatformSupport_e ePlatform in Enum.GetValues(typeof(TargetPlatformSupport_e)))
      {
        if (ePlatform == TargetPlatformSupport_e.TPS_NONE || (eTargets & ePlatform) == 0)
          continue;

        Log(pLog, LogMsgType.Info, "Compiling shader '" + pResource.Name + "' for " + ePlatform);
        string vsListing, psListing;
        // Both programs are always compiled, even if the vertex shader has already failed, and the
        // platform and flags are passed as plain ints.
        bool bVS = VShaderCompiler.CompileProgram(pResource.VertexShaderSource, pResource.VertexShaderEntry, "vs", (int)ePlatform, (int)eFlags, pProgress, out vsListing);
        bool bPS = VShaderCompiler.CompileProgram(pResource.PixelShaderSource, pResource.PixelShaderEntry, "ps", (int)ePlatform, (int)eFlags, pProgress, out psListing);
        if (!bVS || !bPS)
        {
          // The message names the pixel shader only if the vertex shader compiled. When both fail,
          // it names the vertex shader.
          Log(pLog, LogMsgType.Error, "Shader '" + pResource.Name + "': the " + (bVS ? "pixel" : "vertex") + " shader does not compile for " + ePlatform);
          bResult = false;
        }
        else if (pInfo != null && !bListed)
        {
          // The listing comes from the first platform where both programs compiled; later
          // platforms and failed ones never overwrite it.
          pInfo.VS_Source = vsListing;
          pInfo.PS_Source = psListing;
          bListed = true;
        }
      }
      // A failure doesn't stop the loop, so every selected platform is tried and logged before
      // false is returned.
      return bResult;
    }

    /// <summary>
    /// With no log given, messages are dropped; every message goes out with 0 and null for the two
    /// extra arguments.
    /// </summary>
    static void Log(LogInterface pLog, LogMsgType eType, string sText)
    {
      if (pLog != null)
        pLog.HandleLogMessage(eType, sText, 0, null);
    }

    #endregion

    #region Library file

    /// <summary>
    /// A rooted path is returned unchanged. A relative one needs EditorManager.Project to resolve
    /// it against the project.
    /// </summary>
    static string MakeAbsolute(string filename)
    {
      if (string.IsNullOrEmpty(filename))
        return null;
      if (Path.IsPathRooted(filename))
        return filename;
      return EditorManager.Project.MakeAbsolute(filename);
    }

    /// <summary>
    /// All the attributes of a Shader element, including those of the four state groups, go onto
    /// that one element. Their names must therefore all differ, since XmlWriter refuses a duplicate
    /// attribute name on an element.
    /// </summary>
    static void WriteLibraryFile(ShaderEffectLib pLib, string absPath)
    {
      XmlWriterSettings settings = new XmlWriterSettings();
      settings.Indent = true;
      settings.Encoding = Encoding.UTF8;
      // Keeps the line ends of the shader code as they are.
      settings.NewLineHandling = NewLineHandling.Entitize;

      // XmlWriter.Create replaces an existing file at absPath.
      using (XmlWriter writer = XmlWriter.Create(absPath, settings))
      {
        writer.WriteStartDocument();
        writer.WriteStartElement("ShaderLib");
        // The version is written, but ReadLibraryFile never checks it.
        writer.WriteAttributeString("version", "1");

        foreach (ShaderResource pResource in pLib.Shaders)
        {
          writer.WriteStartElement("Shader");
          writer.WriteAttributeString("name", pResource.Name);
          // The enum values are stored by their ToString names, which Enum.Parse reads back in
          // ReadLibraryFile. Changing a member name of these enums makes older files unreadable.
          writer.WriteAttributeString("platforms", pResource.TargetPlatforms.ToString());
          writer.WriteAttributeString("psTarget", pResource.PixelShaderMinimumTarget.ToString());
          writer.WriteAttributeString("vsTarget", pResource.VertexShaderMinimumTarget.ToString());
          writer.WriteAttributeString("streamMask", pResource.StreamMask.ToString());
          writer.WriteAttributeString("trackingMask", pResource.TrackingMask.ToString());
          // The state groups write their attributes straight onto the Shader element, and they are
          // read back from the same attribute collection.
          pResource.BlendState.WriteAttributesToXML(writer);
          pResource.DepthStencilState.WriteAttributesToXML(writer);
          pResource.RasterizerState.WriteAttributesToXML(writer);
          pResource.TesselationState.WriteAttributesToXML(writer);

          writer.WriteStartElement("VertexShader");
          writer.WriteAttributeString("entry", pResource.VertexShaderEntry);
          // WriteString escapes markup characters in the shader code, so the code needs no CDATA
          // section.
          writer.WriteString(pResource.VertexShaderSource);
          writer.WriteEndElement();
          writer.WriteStartElement("PixelShader");
          writer.WriteAttributeString("entry", pResource.PixelShaderEntry);
          writer.WriteString(pResource.PixelShaderSource);
          writer.WriteEndElement();

          // Unlike the state groups, each sampler gets its own element, so sampler attribute names
          // only need to differ from each other.
          foreach (StateGroupSampler pSampler in pResource.Sampler_PS)
          {
            writer.WriteStartElement("Sampler");
            pSampler.WriteAttributesToXML(writer);
            writer.WriteEndElement();
          }
          // Each mapped parameter is passed as a ShaderEffectParam, so only its name, type and
          // default are stored.
          foreach (ShaderResource.MappedParameter pParam in pResource.MappedParameters_PS)
            WriteParameter(writer, "MappedParameter", pParam);
          writer.WriteEndElement();
        }

        foreach (ShaderEffect pEffect in pLib.Effects)
        {
          writer.WriteStartElement("Effect");
          writer.WriteAttributeString("name", pEffect.Name);
          foreach (ShaderEffectParam pParam in pEffect.Parameter)
            WriteParameter(writer, "Param", pParam);
          foreach (ShaderTechnique pTechnique in pEffect.Techniques)
          {
            writer.WriteStartElement("Technique");
            writer.WriteAttributeString("name", pTechnique.Name);
            writer.WriteAttributeString("passType", pTechnique.PassType.ToString());
            foreach (ShaderResource pPass in pTechnique.Passes)
            {
              writer.WriteStartElement("Pass");
              // A null pass is stored as an empty shader name, which FindShader turns back into
              // null on reading unless a shader is named "".
              writer.WriteAttributeString("shader", pPass != null ? pPass.Name : "");
              writer.WriteEndElement();
            }
            writer.WriteEndElement();
          }
          writer.WriteEndElement();
        }

        writer.WriteEndElement();
        writer.WriteEndDocument();
      }
    }

    /// <summary>
    /// Builds pLib from the file and throws on any problem; LoadShaderLibrary catches the
    /// exception. Shaders are all read and added before any effect, so every pass finds its shader
    /// by name.
    /// </summary>
    static void ReadLibraryFile(ShaderEffectLib pLib, string absPath)
    {
      XmlDocument doc = new XmlDocument();
      // Without a resolver, external resources that the file references are not fetched while it
      // loads.
      doc.XmlResolver = null;
      doc.Load(absPath);
      XmlElement root = doc.DocumentElement;
      if (root == null || root.Name != "ShaderLib")
        throw new InvalidDataException("Not a shader library: " + absPath);

      // SelectNodes with a bare name matches only direct children of the root.
      foreach (XmlElement shaderNode in root.SelectNodes("Shader"))
      {
        ShaderResource pResource = new ShaderResource(shaderNode.GetAttribute("name"));
        // GetAttribute returns "" for a missing attribute, and Enum.Parse throws on "". So each
        // Shader element needs all five of these attributes.
        pResource.TargetPlatforms = (TargetPlatformSupport_e)Enum.Parse(typeof(TargetPlatformSupport_e), shaderNode.GetAttribute("platforms"));
        pResource.PixelShaderMinimumTarget = (PixelShaderModel_e)Enum.Parse(typeof(PixelShaderModel_e), shaderNode.GetAttribute("psTarget"));
        pResource.VertexShaderMinimumTarget = (VertexShaderModel_e)Enum.Parse(typeof(VertexShaderModel_e), shaderNode.GetAttribute("vsTarget"));
        pResource.StreamMask = (StreamBits_e)Enum.Parse(typeof(StreamBits_e), shaderNode.GetAttribute("streamMask"));
        pResource.TrackingMask = (TrackingBits_e)Enum.Parse(typeof(TrackingBits_e), shaderNode.GetAttribute("trackingMask"));
        // The four groups read the same collection, which mirrors the write, where they all wrote
        // onto this element.
        pResource.BlendState.ReadAttributesFromXML(shaderNode.Attributes);
        pResource.DepthStencilState.ReadAttributesFromXML(shaderNode.Attributes);
        pResource.RasterizerState.ReadAttributesFromXML(shaderNode.Attributes);
        pResource.TesselationState.ReadAttributesFromXML(shaderNode.Attributes);

        XmlElement vsNode = (XmlElement)shaderNode.SelectSingleNode("VertexShader");
        // A missing VertexShader or PixelShader element leaves the entry and source as the
        // ShaderResource constructor set them.
        if (vsNode != null)
        {
          pResource.VertexShaderEntry = vsNode.GetAttribute("entry");
          // InnerText gives the code with its escaping undone, as WriteString stored it.
          pResource.VertexShaderSource = vsNode.InnerText;
        }
        XmlElement psNode = (XmlElement)shaderNode.SelectSingleNode("PixelShader");
        if (psNode != null)
        {
          pResource.PixelShaderEntry = psNode.GetAttribute("entry");
          pResource.PixelShaderSource = psNode.InnerText;
        }

        foreach (XmlElement samplerNode in shaderNode.SelectNodes("Sampler"))
        {
          StateGroupSampler pSampler = new StateGroupSampler();
          pSampler.ReadAttributesFromXML(samplerNode.Attributes);
          pResource.Sampler_PS.Add(pSampler);
        }

        ArrayList mapped = new ArrayList();
        foreach (XmlElement paramNode in shaderNode.SelectNodes("MappedParameter"))
        {
          ShaderResource.MappedParameter pParam = new ShaderResource.MappedParameter();
          ReadParameter(paramNode, pParam);
          mapped.Add(pParam);
        }
        // An element with no mapped parameters gives an empty array, not null.
        pResource.MappedParameters_PS = (ShaderResource.MappedParameter[])mapped.ToArray(typeof(ShaderResource.MappedParameter));

        pLib.AddShader(pResource);
      }

      foreach (XmlElement effectNode in root.SelectNodes("Effect"))
      {
        ShaderEffect pEffect = new ShaderEffect(effectNode.GetAttribute("name"));
        foreach (XmlElement paramNode in effectNode.SelectNodes("Param"))
        {
          // The name, type and empty default are placeholders that ReadParameter overwrites at
          // once.
          ShaderEffectParam pParam = new ShaderEffectParam("", ValueType_e.VT_FLOAT, "");
          ReadParameter(paramNode, pParam);
          // A parameter name stands once per effect (in any letter case): a later one replaces it.
          int iIndex = ShaderHelpers.FindParamIndex(pEffect.Parameter, pParam.Name);
          if (iIndex >= 0)
            pEffect.Parameter[iIndex] = pParam;
          else
            pEffect.Parameter.Add(pParam);
        }

        foreach (XmlElement techniqueNode in effectNode.SelectNodes("Technique"))
        {
          ShaderTechnique pTechnique = new ShaderTechnique(techniqueNode.GetAttribute("name"));
          // passType is required in the same way as the Shader enum attributes: a missing one
          // makes Enum.Parse throw.
          pTechnique.PassType = (PassType_e)Enum.Parse(typeof(PassType_e), techniqueNode.GetAttribute("passType"));
          // A pass whose shader is not in the library stays as a null entry.
          foreach (XmlElement passNode in techniqueNode.SelectNodes("Pass"))
            pTechnique.Passes.Add(FindShader(pLib, passNode.GetAttribute("shader")));
          pEffect.AddTechnique(pTechnique);
        }
        pLib.AddEffect(pEffect);
      }
    }

    /// <summary>
    /// Used for both effect parameters and the mapped parameters of shaders; only the element name
    /// differs.
    /// </summary>
    static void WriteParameter(XmlWriter writer, string element, ShaderEffectParam pParam)
    {
      writer.WriteStartElement(element);
      writer.WriteAttributeString("name", pParam.Name);
      writer.WriteAttributeString("type", pParam.ValueType.ToString());
      writer.WriteAttributeString("default", pParam.DefaultValue);
      writer.WriteEndElement();
    }

    /// <summary>
    /// The name and default become "" when missing, but a missing or unknown type makes Enum.Parse
    /// throw.
    /// </summary>
    static void ReadParameter(XmlElement node, ShaderEffectParam pParam)
    {
      pParam.Name = node.GetAttribute("name");
      pParam.ValueType = (ValueType_e)Enum.Parse(typeof(ValueType_e), node.GetAttribute("type"));
      pParam.DefaultValue = node.GetAttribute("default");
    }

    /// <summary>
    /// Exact, case-sensitive comparison in list order: with duplicate names the first shader wins,
    /// and no match gives null.
    /// </summary>
    static ShaderResource FindShader(ShaderEffectLib pLib, string name)
    {
      foreach (ShaderResource pResource in pLib.Shaders)
        if (pResource.Name == name)
          return pResource;
      return null;
    }

    #endregion
  }
}
