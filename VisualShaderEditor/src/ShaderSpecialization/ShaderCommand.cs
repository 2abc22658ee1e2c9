using System;
using System.Collections.Generic;
using NodeSystem.Model;
using NodeSystem.RuleSystem;
using ShaderEditorBase.Shader;

namespace VisualShaderEditor.ShaderSpecialization
{
    /// <summary>
    /// A shader command is a node of the shader graph: an operation of the shader such as a texture sample,
    /// a constant, an arithmetic operation or an output. The ShaderCommandFactory creates the templates from
    /// the command definition file and hands out clones of them.
    /// </summary>
    public class ShaderCommand : Node, IComparable, ICloneable
    {
        /// <summary>
        /// Creates a shader command. The usage and output info are kept as the "UsageHint" and "OutputInfo"
        /// attributes, which the node browser reads.
        /// </summary>
        public ShaderCommand(string Type, string Description, string Group, string Usage, string OutputInfo)
            : this(new RuleSet(), Type, Description, Group)
        {
            SetAttribute("UsageHint", Usage);
            SetAttribute("OutputInfo", OutputInfo);
        }

        private ShaderCommand(RuleSet RuleSet, string Type, string Description, string Group)
            : base(RuleSet)
        {
            this.Type = Type;
            this.Group = Group;
            _Description = Description;
            _Attributes = new Dictionary<string, string>();
            _OnUseDefines = new List<string>();
            _Properties = new List<ShaderCommandProperty>();
            _ExposedParameters = new List<ShaderCommandExposedParameter>();
            _ShaderCodeFragments = new Dictionary<string, ShaderCommandCodeFragment>();
            _GlobalDefinition = "";
            _PreviewShaderSource = "";
        }

        #region Building
        /// <summary>
        /// Adds an input pin
        /// </summary>
        public void AddInput(ShaderCommandInput Input)
        {
            AddPin(Input);
        }
        /// <summary>
        /// Adds an output pin
        /// </summary>
        public void AddOutput(ShaderCommandOutput Output)
        {
            AddPin(Output);
        }
        /// <summary>
        /// Adds a type rule of the pins to the command's rule set
        /// </summary>
        public void AddRule(Rule Rule)
        {
            RuleSet.AddRule(Rule);
        }
        /// <summary>
        /// Adds an editable property
        /// </summary>
        public void AddProperty(ShaderCommandProperty Property)
        {
            _Properties.Add(Property);
        }
        /// <summary>
        /// Adds a parameter that the command exposes to the material
        /// </summary>
        public void AddExposedParameter(ShaderCommandExposedParameter Parameter)
        {
            _ExposedParameters.Add(Parameter);
        }
        /// <summary>
        /// Adds the code fragment for a shader part (e.g. "PixelShader"); a second one for the same part replaces the first.
        /// </summary>
        public void AddShaderCodeFragment(string For, string SourceCode, string AdditionalInclusionTags)
        {
            _ShaderCodeFragments[For] = new ShaderCommandCodeFragment(SourceCode, AdditionalInclusionTags);
        }
        #endregion

        #region Lookup
        /// <summary>
        /// Returns the code fragment for a shader part or null
        /// </summary>
        public ShaderCommandCodeFragment GetShaderCodeFragment(string For)
        {
            ShaderCommandCodeFragment fragment;
            return _ShaderCodeFragments.TryGetValue(For, out fragment) ? fragment : null;
        }
        /// <summary>
        /// Returns the input pin with the given name or null
        /// </summary>
        public ShaderCommandInput GetInputByName(string Name)
        {
            foreach (NodePin pin in Pins)
                if (pin.IsInput && pin.Name == Name)
                    return pin as ShaderCommandInput;
            return null;
        }
        /// <summary>
        /// Returns the output pin with the given name or null
        /// </summary>
        public ShaderCommandOutput GetOutputByName(string Name)
        {
            foreach (NodePin pin in Pins)
                if (pin.IsOutput && pin.Name == Name)
                    return pin as ShaderCommandOutput;
            return null;
        }
        /// <summary>
        /// Returns the property with the given name or null
        /// </summary>
        public ShaderCommandProperty GetPropertyByName(string Name)
        {
            foreach (ShaderCommandProperty prop in _Properties)
                if (prop.Name == Name)
                    return prop;
            return null;
        }
        #endregion

        #region Attributes
        /// <summary>
        /// Sets an attribute of the command; an existing one is overwritten
        /// </summary>
        public void SetAttribute(string Attribute, string Value)
        {
            _Attributes[Attribute] = Value;
        }
        /// <summary>
        /// Gets an attribute if it exists, otherwise ""
        /// </summary>
        public string GetAttribute(string Attribute)
        {
            string value;
            return _Attributes.TryGetValue(Attribute, out value) ? value : "";
        }
        /// <summary>
        /// Checks if an attribute exists
        /// </summary>
        public bool HasAttribute(string Attribute)
        {
            return _Attributes.ContainsKey(Attribute);
        }
        #endregion

        #region IComparable / ICloneable
        /// <summary>
        /// Commands sort by group, then by type
        /// </summary>
        public int CompareTo(object obj)
        {
            ShaderCommand other = obj as ShaderCommand;
            if (other == null)
                return 1;
            int result = string.Compare(Group, other.Group, StringComparison.Ordinal);
            return result != 0 ? result : string.Compare(Type, other.Type, StringComparison.Ordinal);
        }

        /// <summary>
        /// Creates a new instance of this command: new pins (with new GUIDs), own properties, exposed
        /// parameters and code fragments; the rule set and the internal samplers are shared.
        /// </summary>
        public object Clone()
        {
            ShaderCommand clone = new ShaderCommand(RuleSet, Type, _Description, Group);
            clone.Comment = Comment;
            clone.MaxInstances = MaxInstances;
            foreach (KeyValuePair<string, string> attribute in _Attributes)
                clone._Attributes[attribute.Key] = attribute.Value;
            clone._OnUseDefines.AddRange(_OnUseDefines);
            foreach (NodePin pin in Pins)
            {
                ShaderCommandInput input = pin as ShaderCommandInput;
                ShaderCommandOutput output = pin as ShaderCommandOutput;
                if (input != null)
                {
                    ShaderCommandInput newInput = new ShaderCommandInput(input.Name);
                    newInput.PictureFile = input.PictureFile;
                    newInput.Description = input.Description;
                    newInput.DefaultValue = input.DefaultValue;
                    clone.AddInput(newInput);
                }
                else if (output != null)
                {
                    ShaderCommandOutput newOutput = new ShaderCommandOutput(output.Name);
                    newOutput.PictureFile = output.PictureFile;
                    newOutput.Description = output.Description;
                    newOutput.ShaderConnectionFragment = output.ShaderConnectionFragment;
                    clone.AddOutput(newOutput);
                }
            }
            foreach (ShaderCommandProperty prop in _Properties)
            {
                ShaderCommandProperty newProp = new ShaderCommandProperty(prop.Name, prop.Type, prop.Description, prop.OnEnabledDefines, clone);
                newProp.Value = prop.Value;
                clone.AddProperty(newProp);
            }
            foreach (ShaderCommandExposedParameter param in _ExposedParameters)
            {
                ShaderCommandExposedParameter newParam = new ShaderCommandExposedParameter(param.Name, param.Description, param.ValueType, param.DefaultValue, param.DisplayHint);
                newParam.GenerateDefinitionAutomatically = param.GenerateDefinitionAutomatically;
                clone.AddExposedParameter(newParam);
            }
            foreach (KeyValuePair<string, ShaderCommandCodeFragment> fragment in _ShaderCodeFragments)
                clone._ShaderCodeFragments[fragment.Key] = (ShaderCommandCodeFragment)fragment.Value.Clone();
            clone._InternalSamplers = _InternalSamplers;
            clone._GlobalDefinition = _GlobalDefinition;
            return clone;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the description of the command
        /// </summary>
        public string Description
        {
            get { return _Description; }
        }
        /// <summary>
        /// Gets the defines that the shader gets when this command is used
        /// </summary>
        public List<string> OnUseDefines
        {
            get { return _OnUseDefines; }
        }
        /// <summary>
        /// Gets the editable properties
        /// </summary>
        public List<ShaderCommandProperty> Properties
        {
            get { return _Properties; }
        }
        /// <summary>
        /// Gets the parameters exposed to the material
        /// </summary>
        public List<ShaderCommandExposedParameter> ExposedParameters
        {
            get { return _ExposedParameters; }
        }
        /// <summary>
        /// Gets or sets the samplers the command binds itself, keyed by the shader part they are for
        /// </summary>
        public Dictionary<string, List<StateGroupSampler>> InternalSamplers
        {
            get { return _InternalSamplers; }
            set { _InternalSamplers = value; }
        }
        /// <summary>
        /// Gets or sets the global definition (samplers, constants, functions) the command adds to the shader
        /// </summary>
        public string GlobalDefinition
        {
            get { return _GlobalDefinition; }
            set { _GlobalDefinition = value; }
        }
        /// <summary>
        /// Gets or sets the effect source that the preview renderer draws on the node
        /// </summary>
        public string PreviewShaderSource
        {
            get { return _PreviewShaderSource; }
            set { _PreviewShaderSource = value; }
        }
        /// <summary>
        /// Gets the code fragments keyed by the shader part they are for
        /// </summary>
        public Dictionary<string, ShaderCommandCodeFragment> ShaderCodeFragments
        {
            get { return _ShaderCodeFragments; }
        }
        #endregion

        #region Members
        private string _Description;
        private Dictionary<string, string> _Attributes;
        private List<string> _OnUseDefines;
        private List<ShaderCommandProperty> _Properties;
        private List<ShaderCommandExposedParameter> _ExposedParameters;
        private Dictionary<string, List<StateGroupSampler>> _InternalSamplers;
        private Dictionary<string, ShaderCommandCodeFragment> _ShaderCodeFragments;
        private string _GlobalDefinition;
        private string _PreviewShaderSource;
        #endregion
    }
}
