using System;

namespace VisualShaderEditor.ShaderSpecialization
{
    /// <summary>
    /// An output pin of a shader command, as defined by an &lt;Output&gt; of the command definition file.
    /// </summary>
    public class ShaderCommandOutput : ShaderCommandPin
    {
        /// <summary>
        /// Creates an output pin with the given name
        /// </summary>
        public ShaderCommandOutput(string Name) : base(Name, false)
        {
            _ShaderConnectionFragment = "";
        }
        /// <summary>
        /// Gets or sets the shader expression that a connected input receives, e.g. "Result_%ID%"
        /// </summary>
        public string ShaderConnectionFragment
        {
            get { return _ShaderConnectionFragment; }
            set { _ShaderConnectionFragment = value; }
        }
        #region Members
        private string _ShaderConnectionFragment;
        #endregion
    }
}
