using System;

namespace VisualShaderEditor.ShaderSpecialization
{
    /// <summary>
    /// A shader parameter that a command exposes to the material, i.e. a parameter of the generated effect.
    /// </summary>
    public class ShaderCommandExposedParameter
    {
        /// <summary>
        /// Creates an exposed parameter. Name and DefaultValue may hold %Prop.Name% placeholders that
        /// are replaced by the owning command's property values when the shader is generated.
        /// </summary>
        public ShaderCommandExposedParameter(string Name, string Description, string ValueType, string DefaultValue, string DisplayHint)
        {
            _Name = Name;
            _Description = Description;
            _ValueType = ValueType;
            _DefaultValue = DefaultValue;
            _DisplayHint = DisplayHint;
            _GenerateDefinitionAutomatically = false;
        }
        /// <summary>
        /// Gets the name of the parameter
        /// </summary>
        public string Name
        {
            get { return _Name; }
        }
        /// <summary>
        /// Gets the description of the parameter
        /// </summary>
        public string Description
        {
            get { return _Description; }
        }
        /// <summary>
        /// Gets the value type of the parameter, e.g. float4
        /// </summary>
        public string ValueType
        {
            get { return _ValueType; }
        }
        /// <summary>
        /// Gets or sets the default value of the parameter
        /// </summary>
        public string DefaultValue
        {
            get { return _DefaultValue; }
            set { _DefaultValue = value; }
        }
        /// <summary>
        /// Gets the display hint of the parameter, e.g. color
        /// </summary>
        public string DisplayHint
        {
            get { return _DisplayHint; }
        }
        /// <summary>
        /// Gets or sets whether the generator writes the "ValueType Name;" definition itself
        /// </summary>
        public bool GenerateDefinitionAutomatically
        {
            get { return _GenerateDefinitionAutomatically; }
            set { _GenerateDefinitionAutomatically = value; }
        }
        #region Members
        private string _Name;
        private string _Description;
        private string _ValueType;
        private string _DefaultValue;
        private string _DisplayHint;
        private bool _GenerateDefinitionAutomatically;
        #endregion
    }
}
