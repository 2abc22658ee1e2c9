using System;

namespace VisualShaderEditor.ShaderSpecialization
{
    /// <summary>
    /// An input pin of a shader command, as defined by an &lt;Input&gt; of the command definition file.
    /// </summary>
    public class ShaderCommandInput : ShaderCommandPin
    {
        /// <summary>
        /// Creates an input pin with the given name
        /// </summary>
        public ShaderCommandInput(string Name) : base(Name, true)
        {
            _DefaultValue = "";
        }
        /// <summary>
        /// Gets or sets the shader expression used while nothing is connected to this input
        /// </summary>
        public string DefaultValue
        {
            get { return _DefaultValue; }
            set { _DefaultValue = value; }
        }
        #region Members
        private string _DefaultValue;
        #endregion
    }
}
