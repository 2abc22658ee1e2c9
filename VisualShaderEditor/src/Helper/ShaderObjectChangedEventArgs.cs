using System;

using ShaderEditorBase.Shader;

namespace VisualShaderEditor.Helper
{
    /// <summary>
    /// The Effect object that changed callback style event.
    /// </summary>
    public class ShaderObjectChangedEventArgs : EventArgs
    {
        private ShaderEffectLib _ShaderLibrary;
        private ShaderEffect _ShaderEffect;
        private ShaderResource _ShaderResource;

        /// <summary>
        /// Determines the changed shader effect lib, shader effect, and shader resource
        /// </summary>
        /// <param name="Lib">Library last changed</param>
        /// <param name="Effect">Effect last changed</param>
        /// <param name="Res">Shader file last changed</param>
        public ShaderObjectChangedEventArgs(ShaderEffectLib Lib, ShaderEffect Effect, ShaderResource Res)
        {
            _ShaderLibrary = Lib;
            _ShaderEffect = Effect;
            _ShaderResource = Res;
        }

        /// <summary>
        /// Returns the changed shader effect lib
        /// </summary>
        public ShaderEffectLib ShaderLibrary
        {
            get { return _ShaderLibrary; }
        }

        /// <summary>
        /// Returns the changed shader effect
        /// </summary>
        public ShaderEffect ShaderEffect
        {
            get { return _ShaderEffect; }
        }

        /// <summary>
        /// returns the changed shader resource
        /// </summary>
        public ShaderResource ShaderResource
        {
            get { return _ShaderResource; }
        }
    }
}
