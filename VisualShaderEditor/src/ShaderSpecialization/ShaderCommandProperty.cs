using System;
using System.Collections.Generic;

namespace VisualShaderEditor.ShaderSpecialization
{
    /// <summary>
    /// A property is a member of a shader command. It has a description and a type.
    /// </summary>
    public class ShaderCommandProperty
    {
        /// <summary>
        /// The value starts null until set.
        /// </summary>
        public ShaderCommandProperty(string Name, string Type, string Description, List<string> OnEnabledDefines, ShaderCommand Owner)
        {
            _Name = Name;
            _Type = Type;
            _Description = Description;
            _OnEnabledDefines = OnEnabledDefines;
            _Owner = Owner;
        }
        /// <summary>
        /// Returns the name of the property
        /// </summary>
        public string Name
        {
            get { return _Name; }
        }
        /// <summary>
        /// Returns the type of the property as specified by the file
        /// </summary>
        public string Type
        {
            get { return _Type; }
        }
        /// <summary>
        /// Gets the description for this property
        /// </summary>
        public string Description
        {
            get { return _Description; }
        }
        /// <summary>
        /// Gets or sets the value for this property within the current context
        /// E.g. if it's a colored property, the value could be set to 1,0.4,0.5,1.0
        /// </summary>
        public string Value
        {
            set { _Value = value; }
            get { return _Value; }
        }
        /// <summary>
        /// Gets the list of defines that are to be used when the property value is "true".
        /// </summary>
        public List<string> OnEnabledDefines
        {
            get { return _OnEnabledDefines; }
        }
        /// <summary>
        /// Gets the owner command of this property.
        /// </summary>
        public ShaderCommand Owner
        {
            get { return _Owner; }
        }
        #region Members
        private string _Type;
        private string _Name;
        private string _Description;
        private string _Value;
        private List<string> _OnEnabledDefines;
        private ShaderCommand _Owner;
        #endregion
    }
}
