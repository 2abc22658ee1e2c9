using System;
using ShaderEditorBase.Shader;

namespace ShaderEditorPlugin.Dialogs
{
    /// <summary>
    /// The shader library panel of the shader editor: holds the compile flags that override those of the
    /// shader resources whenever a shader is validated.
    /// </summary>
    public class ShaderLibraryPanel
    {
        private static CompileFlags_e _OverrideFlags = CompileFlags_e.CF_NONE;

        /// <summary>
        /// Gets or sets the compile flags used for every validation
        /// </summary>
        public static CompileFlags_e OverrideFlags
        {
            get { return _OverrideFlags; }
            set { _OverrideFlags = value; }
        }
    }
}
