/*
 * Builds a registry of shader command prototypes from XML definition files. It also builds named
 * base rule sets, code snippets that convert one shader type to another, and a ranking of shader
 * types. The constructor parses the given file first, then an optional vse_custom.xml in the user
 * document directory, and both parse into the same dictionaries. A command in the custom file can
 * therefore inherit base rule sets from the first file, but a name already registered makes
 * Dictionary.Add throw. After construction, CreateShaderCommand hands out clones of prototypes,
 * and the patch and preference methods answer type conversion questions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using CSharpFramework;
using ShaderEditorBase.Shader;
using VisualShaderEditor.DataStructures;
using VisualShaderEditor.ShaderEditorSpecific;
using NodeSystem.RuleSystem;

namespace VisualShaderEditor.ShaderSpecialization
{
  /// <summary>
  /// This class describes a factory that creates shader commands which are any operations shader file creation:
  /// Multiplication, Additions, Input Streams, Passing Results to Renderstates, ...
  /// The factory can create Shader Commands and gives access to type preferences and commands
  /// The factory is initialized via a Xml file (e.g. "VisualShaderEditorCommands.xml") whose path is passed to the constructor
  /// </summary>
  public class ShaderCommandFactory
  {
    /// <summary>
    /// Prototype commands keyed by command.Type; callers get clones from CreateShaderCommand, so
    /// these instances stay unchanged.
    /// </summary>
    private Dictionary<string, ShaderCommand> _ShaderCommands;

    /// <summary>
    /// Patch code indexed first by source type, then by target type.
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> _ShaderTypePatches;

    /// <summary>
    /// Shader types ranked by position, where index 0 is most preferred; entries from the custom
    /// file are appended after those of the main file.
    /// </summary>
    private List<string> _ShaderTypeOrder;

    /// <summary>
    /// Named base rule sets whose rules a command copies in through the inherits attribute of its
    /// RuleSet element.
    /// </summary>
    private Dictionary<string, RuleSet> _BaseRuleSet;

    /// <summary>
    /// Errors in the main definition file are not caught here, so they reach the caller of the
    /// constructor.
    /// </summary>
    public ShaderCommandFactory(string ShaderCommandDefinitionFile)
    {
      _ShaderCommands = new Dictionary<string, ShaderCommand>();
      _ShaderTypePatches = new Dictionary<string, Dictionary<string, string>>();
      _ShaderTypeOrder = new List<string>();
      _BaseRuleSet = new Dictionary<string, RuleSet>();

      //parse the command definitions from the given file
      ParseDefinitionFile(ShaderCommandDefinitionFile);


      //additionally there is the possibility to have commands that are defined by the user.
      string sCustomFile = Path.Combine(EditorManager.GetDirectory(EditorManager.DirectoryType.USERDOC), "vse_custom.xml");
      
      //if there is a customized version of the visual shader editor command file, try to parse it
      if (File.Exists(sCustomFile))
      {
        // A failure in the custom file is only reported in a message box; anything registered from
        // it before the failure stays in the dictionaries.
        try
        {
          ParseDefinitionFile(sCustomFile);
        }
        catch (Exception exc)
        {
          EditorManager.ShowMessageBox("Error parsing the custom visual shader editor command file: \n" + sCustomFile + "\n\n" + exc.Message);
        }
      }

    }

    /// <summary>
    /// Reads base rule sets, then commands, then type patches, then the type preference order,
    /// adding each to the shared dictionaries; the first invalid entry throws and stops the rest of
    /// the file.
    /// </summary>
    private void ParseDefinitionFile(string ShaderCommandDefinitionFile)
    {
      //parse in the xml file and create shader commands to the engine ones from the file
      XmlDocument doc = new XmlDocument();
      // With no resolver set, external resources referenced by the document are not fetched during
      // Load.
      doc.XmlResolver = null;
      doc.Load(ShaderCommandDefinitionFile);

      XPathNavigator nav = doc.CreateNavigator();

      //read the base rule sets
      XPathNavigator RuleSets = nav.SelectSingleNode("//ShaderBaseRuleSets");
      // The base rule set section is optional, and only the first ShaderBaseRuleSets element found
      // is read.
      if (RuleSets != null)
      {
        XPathNodeIterator RuleSetsIt = RuleSets.SelectChildren("RuleSet", "");
        while (RuleSetsIt.MoveNext())
        {
          // Every base rule set needs a name; a repeated name throws from Dictionary.Add below.
          if (RuleSetsIt.Current.GetAttribute("name", "") == "") throw new Exception("RuleSet misses name!");
          RuleSet set = new RuleSet();

          XPathNodeIterator RuleIt = RuleSetsIt.Current.SelectChildren("Rule", "");
          // A rule set without rules is rejected, while a rule without conditions is accepted.
          if (RuleIt.Count == 0) throw new Exception("RuleSet " + RuleSetsIt.Current.GetAttribute("name", "") + " has no rules!");
          while (RuleIt.MoveNext())
          {
            XPathNodeIterator ConditionIt = RuleIt.Current.SelectChildren("Condition", "");
            Rule r = new Rule();

            while (ConditionIt.MoveNext())
            {
              string sFor = ConditionIt.Current.GetAttribute("for", "");
              string sValue = ConditionIt.Current.GetAttribute("value", "");
              if (sFor.Length == 0 || sValue.Length == 0) throw new Exception("Rule has invalid values for 'for' and/or 'value' (" + sFor + "," + sValue);

              // The type attribute is optional; an empty string is passed when it is missing.
              RuleCondition rc = new RuleCondition(sFor, sValue, ConditionIt.Current.GetAttribute("type", ""));
              r.AddCondition(rc);
            }
            set.AddRule(r);
          }
          _BaseRuleSet.Add(RuleSetsIt.Current.GetAttribute("name", ""), set);
        }
      }


      //read the commands
      XPathNodeIterator CommandIt = nav.Select("//Command");
      // The //Command path matches Command elements at any depth of the document.
      while (CommandIt.MoveNext())
      {
        //create the shader command
        string sName = CommandIt.Current.GetAttribute("name", "");
        string sDescription = CommandIt.Current.GetAttribute("description", "");
        string sGroup = CommandIt.Current.GetAttribute("group", "");
        string sUsage = CommandIt.Current.GetAttribute("usage", "");
        string sOutputInfo = CommandIt.Current.GetAttribute("outputInfo", "");

        ShaderCommand command = new ShaderCommand(sName, sDescription, sGroup, sUsage, sOutputInfo);
        // A missing maxinstances attribute becomes -1; a non-numeric value makes int.Parse throw.
        command.MaxInstances = (CommandIt.Current.GetAttribute("maxinstances", "") == "") ? -1 : int.Parse(CommandIt.Current.GetAttribute("maxinstances", ""));
        // An absent attribute splits into a single empty string, which the Remove call below
        // drops, leaving the list empty; List.Remove drops only the first empty entry.
        command.OnUseDefines.AddRange(CommandIt.Current.GetAttribute("onusedefines", "").Split(','));
        command.OnUseDefines.Remove("");

        //handle child nodes
        if (CommandIt.Current.HasChildren)
        {
          XPathNodeIterator InputIt = CommandIt.Current.SelectChildren("Input", "");
          while (InputIt.MoveNext())
          {
            string sInputName = InputIt.Current.GetAttribute("name", "");
            // Every input needs a name; a nameless one aborts the whole file.
            if (sInputName.Length == 0) throw new Exception("Input without a name in " + command.Type);

            ShaderCommandInput input = new ShaderCommandInput(sInputName);
            input.PictureFile = InputIt.Current.GetAttribute("picture", "");
            input.Description = InputIt.Current.GetAttribute("description", "");
            input.DefaultValue = InputIt.Current.GetAttribute("default", "");

            command.AddInput(input);
          }

          InputIt = CommandIt.Current.SelectChildren("Output", "");
          while (InputIt.MoveNext())
          {
            string sOutputName = InputIt.Current.GetAttribute("name", "");
            if (sOutputName.Length == 0) throw new Exception("Output without a name in " + command.Type);

            ShaderCommandOutput output = new ShaderCommandOutput(sOutputName);
            output.PictureFile = InputIt.Current.GetAttribute("picture", "");
            output.Description = InputIt.Current.GetAttribute("description", "");

            //connection fragments should be output specific
            output.ShaderConnectionFragment = "";
            // Fragments are searched among the command's children, not the output's; the first
            // whose for attribute equals the output name is used.
            XPathNodeIterator SConFragIt = CommandIt.Current.SelectChildren("ShaderConnectionFragment", "");
            while (SConFragIt.MoveNext())
            {
              if (SConFragIt.Current.GetAttribute("for", "") == output.Name)
              {
                output.ShaderConnectionFragment = SConFragIt.Current.Value.Trim();
                break;
              }
            }
            // Every output needs a non-empty fragment, so a missing match or a whitespace-only
            // body both throw.
            if (output.ShaderConnectionFragment == "") throw new System.IO.InvalidDataException("The output " + output.Name + " of command " + command.Type + " has no shader fragment associated!");

            command.AddOutput(output);
          }

          //now read internal samplers, so that they can be bound by the command, such as vertex data streams that do not come from input nodes, or fog data streams
          XPathNavigator InternalSamplerNav = CommandIt.Current.SelectSingleNode("InternalSamplers");
          // When InternalSamplers is absent or empty, the command's InternalSamplers property is
          // not assigned here.
          if (InternalSamplerNav != null && InternalSamplerNav.HasChildren)
          {
            command.InternalSamplers = new Dictionary<string, List<StateGroupSampler>>();
            XPathNodeIterator CheckIt = InternalSamplerNav.SelectChildren("Samplers", "");
            while (CheckIt.MoveNext())
            {
              // A Samplers element without children is skipped, so no list is created for its for
              // value.
              if (CheckIt.Current.HasChildren)
              {
                string sFor = CheckIt.Current.GetAttribute("for", "");
                if (sFor.Length == 0) throw new Exception("Using internal sampler without specification of permutation! (Command: " + command.Type + ")");
                // A repeated for value replaces the list built for the earlier one.
                command.InternalSamplers[sFor] = new List<StateGroupSampler>();

                XPathNodeIterator SamplerIt = CheckIt.Current.SelectChildren("Sampler", "");
                while (SamplerIt.MoveNext())
                {
                  StateGroupSampler sampler = new StateGroupSampler();
                  // The type attribute must name a TextureType_e member; Enum.Parse throws
                  // otherwise, and that exception is not caught here.
                  sampler.eTextureType = (TextureType_e)Enum.Parse(typeof(TextureType_e), SamplerIt.Current.GetAttribute("type", ""));
                  sampler.SamplerName = SamplerIt.Current.GetAttribute("name", "");
                  try
                  {
                    // A missing addressmode defaults to Wrap, and the one mode is applied to the
                    // U, V and W axes alike.
                    TextureAddressMode_e eAddrMode = (TextureAddressMode_e)Enum.Parse(typeof(TextureAddressMode_e), SamplerIt.Current.GetAttribute("addressmode", "") != "" ? SamplerIt.Current.GetAttribute("addressmode", "") : "Wrap");
                    sampler.TextureAddressModeU = eAddrMode;
                    sampler.TextureAddressModeV = eAddrMode;
                    sampler.TextureAddressModeW = eAddrMode;
                  }
                  catch (Exception)
                  {
                    EditorManager.ShowMessageBox("Error setting address mode for internal sampler: " + sampler.SamplerName);
                    // The user sees the message box, then the exception stops parsing of the whole
                    // file.
                    throw new InvalidOperationException("Unknown address mode for internal sampler: " + sampler.SamplerName);
                  }
                  try
                  {
                    string sFilterMode = SamplerIt.Current.GetAttribute("filtermode", "");
                    if (!string.IsNullOrEmpty(sFilterMode))
                    {
                      // Without a filtermode attribute the sampler keeps whatever FilterMode it
                      // was constructed with.
                      sampler.FilterMode = (FilterMode_e)Enum.Parse(typeof(FilterMode_e), sFilterMode);
                    }
                  }
                  catch (Exception)
                  {
                    EditorManager.ShowMessageBox("Error setting filter mode for internal sampler: " + sampler.SamplerName);
                    throw new InvalidOperationException("Unknown filter mode for internal sampler: " + sampler.SamplerName);
                  }

                  // The index attribute is optional; uint.Parse throws on negative or non-numeric
                  // text.
                  if (SamplerIt.Current.GetAttribute("index", "").Length != 0)
                    sampler.TextureIndex = uint.Parse(SamplerIt.Current.GetAttribute("index", ""));
                  command.InternalSamplers[sFor].Add(sampler);
                }
              }
            }
          }

          // A command with child elements is expected to contain a RuleSet element, which is read
          // directly below.
          XPathNavigator RuleSet = CommandIt.Current.SelectSingleNode("RuleSet");
          // The inherits attribute is a comma list with empty entries skipped; the base rules are
          // added before the command's own rules, in the listed order.
          foreach (string sInheritFrom in RuleSet.GetAttribute("inherits", "").Split(','))
          {
            if (sInheritFrom.Length == 0) continue;
            if (_BaseRuleSet.ContainsKey(sInheritFrom))
            {
              var baseset = _BaseRuleSet[sInheritFrom];
              foreach (Rule r in baseset.Rules)
              {
                command.AddRule(r);
              }
            }
            else throw new Exception("RuleSet inherits from a non existant RuleSet!");
          }
          InputIt = RuleSet.SelectChildren("Rule", "");
          while (InputIt.MoveNext())
          {
            XPathNodeIterator ConditionIt = InputIt.Current.SelectChildren("Condition", "");
            Rule r = new Rule();

            while (ConditionIt.MoveNext())
            {
              // Unlike in base rule sets, empty for or value attributes are not rejected here.
              RuleCondition rc = new RuleCondition(ConditionIt.Current.GetAttribute("for", ""), ConditionIt.Current.GetAttribute("value", ""), ConditionIt.Current.GetAttribute("type", ""));
              r.AddCondition(rc);
            }
            command.AddRule(r);
          }
          // A command needs at least one rule, either inherited or its own.
          if (command.RuleSet.Rules.Count == 0) throw new Exception("Command " + command.Type + " has no rules associated with it!");

          InputIt = CommandIt.Current.SelectChildren("Parameter", "");
          while (InputIt.MoveNext())
          {
            List<string> Defines = new List<string>();
            Defines.AddRange(InputIt.Current.GetAttribute("onenableddefines", "").Split(','));
            Defines.Remove("");
            // onenableddefines is split and cleaned the same way as onusedefines above.
            ShaderCommandProperty property = new ShaderCommandProperty(InputIt.Current.GetAttribute("name", ""), InputIt.Current.GetAttribute("accepts", ""), InputIt.Current.GetAttribute("description", ""), Defines, command);
            property.Value = InputIt.Current.GetAttribute("default", "");
            command.AddProperty(property);
          }

          //get the shader code fragments
          InputIt = CommandIt.Current.SelectChildren("ShaderCodeFragment", "");
          while (InputIt.MoveNext())
          {
            string sMainClass = InputIt.Current.GetAttribute("for", "");
            string sAdditionalTags = InputIt.Current.GetAttribute("additional_inclusion_tags", "");
            // Fragments are keyed by their for attribute, and GetShaderCodeFragment uses the same
            // key below to copy the element's attributes.
            command.AddShaderCodeFragment(sMainClass, InputIt.Current.Value.Trim(), sAdditionalTags);

            //the InputIt is a copy, therefore the use of clone
            XPathNodeIterator NodeIt = InputIt.Clone();
            if (NodeIt.Current.MoveToFirstAttribute())
            {
              do
              {
                // Every attribute of the fragment element is stored on the fragment, including for
                // and additional_inclusion_tags.
                command.GetShaderCodeFragment(sMainClass).SetAttribute(NodeIt.Current.Name, NodeIt.Current.Value);
              }
              while (NodeIt.Current.MoveToNextAttribute());
            }
          }

          //get the global definition
          command.GlobalDefinition = "";
          XPathNavigator nGD = CommandIt.Current.SelectSingleNode("ShaderGlobalDefinition");
          // Stays empty when the command has no ShaderGlobalDefinition element.
          if (nGD != null) command.GlobalDefinition = nGD.Value.Trim();

          //get the exposed shader editor parameters
          XPathNavigator ESPNav = CommandIt.Current.SelectSingleNode("ExposedParameters");
          // Exposed parameters are optional.
          if (ESPNav != null && ESPNav.HasChildren)
          {
            InputIt = ESPNav.SelectChildren("ExposedParameter", "");
            while (InputIt.MoveNext())
            {
              ShaderCommandExposedParameter shaderEditorExposedParam = new ShaderCommandExposedParameter(InputIt.Current.GetAttribute("name", ""),
                                            InputIt.Current.GetAttribute("description", ""), InputIt.Current.GetAttribute("valuetype", ""), InputIt.Current.GetAttribute("defaultvalue", ""),
                                            InputIt.Current.GetAttribute("displayhint", ""));
              string gen_flag = InputIt.Current.GetAttribute("generatedefinitionautomatically", "");
              if (!string.IsNullOrEmpty(gen_flag))
              {
                // bool.Parse accepts true or false in any letter case; any other text throws.
                shaderEditorExposedParam.GenerateDefinitionAutomatically = bool.Parse(gen_flag);
              }

              command.AddExposedParameter(shaderEditorExposedParam);
            }
          }
        }

        //now set all other attributes
        if (CommandIt.Current.MoveToFirstAttribute())
        {
          do
          {
            // All attributes of the Command element are stored generically as well, including
            // those already read into constructor arguments above.
            command.SetAttribute(CommandIt.Current.Name, CommandIt.Current.Value);
          }
          while (CommandIt.Current.MoveToNextAttribute());
        }
        // A Type already registered, whether from earlier in this file or from the main file,
        // makes Add throw.
        _ShaderCommands.Add(command.Type, command);
      }

      //now read the shader patches
      XmlNode ShaderTypePatchesNode = doc.SelectSingleNode("//ShaderTypePatches");
      // Patches are optional, and only the first ShaderTypePatches element is read.
      if (ShaderTypePatchesNode != null)
      {
        XmlNodeList ShaderTypePatchesList = ShaderTypePatchesNode.SelectNodes("ShaderTypePatch");

        foreach (XmlNode node in ShaderTypePatchesList)
        {
          // Both from and to attributes must be present and non-empty.
          string sFromType = node.Attributes.GetNamedItem("from").Value;
          string sToType = node.Attributes.GetNamedItem("to").Value;
          if (sFromType.Length == 0 || sToType.Length == 0) throw new Exception("ShaderTypePatch has no given from or to value.");
          string sShaderCode = node.InnerText.Trim();
          if (sShaderCode.Length == 0) throw new Exception("ShaderTypePatch from " + sFromType + " to " + sToType + " has no patchcode associated!");

          if (!_ShaderTypePatches.ContainsKey(sFromType))
          {
            _ShaderTypePatches[sFromType] = new Dictionary<string, string>();
          }
          // A later patch for the same from/to pair overwrites the earlier code.
          _ShaderTypePatches[sFromType][sToType] = sShaderCode;
        }
      }

      //get the shader type preference order
      XmlNode ShaderTypePrefOrderNode = doc.SelectSingleNode("//ShaderTypePreferenceOrder");
      if (ShaderTypePrefOrderNode != null)
      {
        // The text is a comma list, for example "A,,B", which adds A and then B because empty
        // entries are skipped.
        string sesl = ShaderTypePrefOrderNode.InnerText.Trim();
        foreach (string sType in sesl.Split(','))
        {
          if (sType.Length == 0) continue;
          _ShaderTypeOrder.Add(sType);
        }
      }

    }


    /// <summary>
    /// Creates a shader command of a certain type
    /// </summary>
    /// <param name="Name">The name of the shader command to create</param>
    /// <returns>A shaderCommand instance</returns>
    public ShaderCommand CreateShaderCommand(string Name)
    {
      // Returns null for an unknown name; otherwise it returns a clone, so edits by the caller
      // never reach the prototype.
      if (_ShaderCommands.ContainsKey(Name)) return _ShaderCommands[Name].Clone() as ShaderCommand;
      return null;
    }
    
    /// <summary>
    /// Clones a shader command with all its parameters but not the input connections
    /// </summary>
    /// <param name="Command">The shader command instance to clone</param>
    /// <returns>The clone</returns>
    public ShaderCommand CreateClone(ShaderCommand Command)
    {
      // Command.Type must be registered, because CreateShaderCommand returns null for unknown
      // types and the clone is used at once.
      ShaderCommand clone = CreateShaderCommand(Command.Type);
      clone.Comment = Command.Comment;
      for (int i = 0; i < Command.Properties.Count; i++)
      {
        // Properties are matched by index, so they are expected in the prototype's order. A value
        // whose fresh default contains %Number% keeps that fresh value instead of the source's.
        if (clone.Properties[i].Value.IndexOf("%Number%") == -1)
          clone.Properties[i].Value = Command.Properties[i].Value;
      }
      for (int i = 0; i < Command.ExposedParameters.Count; i++)
        clone.ExposedParameters[i].DefaultValue = Command.ExposedParameters[i].DefaultValue;
      return clone;
    }

    /// <summary>
    /// Returns a list of available shader commands
    /// </summary>
    /// <returns>A list of available shader commands</returns>
    public List<ShaderCommand> AvailableShaderCommands()
    {
      // The values are copied into a new list, so sorting does not touch the dictionary.
      List<ShaderCommand> available = new List<ShaderCommand>(_ShaderCommands.Values);
      // The order comes from ShaderCommand's own comparison.
      available.Sort();
      return available;
    }

    /// <summary>
    /// Returns whether there is a patch code to convert a type to a target
    /// </summary>
    /// <param name="From">Type To convert From</param>
    /// <param name="To">Target Type</param>
    public bool ContainsPatchCode(string From, string To)
    {
      // Both levels of the lookup must exist; a known source type without that target gives false.
      return _ShaderTypePatches.ContainsKey(From) && _ShaderTypePatches[From].ContainsKey(To);
    }

    /// <summary>
    /// Gives the shader code for converting one type to another
    /// </summary>
    /// <param name="From">Type To convert From</param>
    /// <param name="To">Target Type</param>
    public string GetPatchCode(string From, string To)
    {
      if (ContainsPatchCode(From, To)) return _ShaderTypePatches[From][To];
      // An unknown pair yields an empty string, not null.
      return "";
    }

    /// <summary>
    /// Gives the most preferred type of a type set
    /// </summary>
    /// <param name="Choices">The types to choose from</param>
    public string GetPreferredType(List<string> Choices)
    {
      // int.MaxValue is the sentinel for "no known type seen yet"; the lowest index found wins.
      int nMaxIndex = int.MaxValue;
      foreach (string s in Choices)
      {
        int nIndex = _ShaderTypeOrder.IndexOf(s);
        if (nIndex >= 0 && nIndex < nMaxIndex) nMaxIndex = nIndex;
      }

      // Example: with the order A,B,C and choices C,X,B, the indexes are 2, -1 and 1, so B is
      // returned. If no choice is known, the sentinel is not below Count, and "" is returned.
      if (nMaxIndex < _ShaderTypeOrder.Count) return _ShaderTypeOrder[nMaxIndex];
      return "";
    }
  }
}
