/*
 * Bundles a shader library, effect and resource into one event payload. The constructor stores the
 * three references as given, including nulls, and the read-only properties hand them back
 * unchanged.
 */
namespace VisualShaderEditor.ShaderEditorSpecific
{
    using System;
    using ShaderEditorBase.Shader;

    public class ShaderObjectChangedEventArgs : EventArgs
    {
        private ShaderEffectLib _ShaderLibrary;
        private ShaderEffect _ShaderEffect;
        private ShaderResource _ShaderResource;

        public ShaderObjectChangedEventArgs(ShaderEffectLib Lib,
            ShaderEffect Effect, ShaderResource Res)
        {
            _ShaderLibrary = Lib;
            _ShaderEffect = Effect;
            _ShaderResource = Res;
        }

        public ShaderEffectLib ShaderLibrary => _ShaderLibrary;

        public ShaderEffect ShaderEffect => _ShaderEffect;

        public ShaderResource ShaderResource => _ShaderResource;
    }
}
