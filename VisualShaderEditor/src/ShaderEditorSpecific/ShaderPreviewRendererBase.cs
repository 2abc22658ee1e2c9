using System;
using System.Collections.Generic;
using ShaderEditorBase.Shader;
using VisualShaderEditor.ShaderSpecialization;

namespace VisualShaderEditor.ShaderEditorSpecific
{
    /// <summary>
    /// Base of the renderers that draw the live preview of each shader command onto its node control.
    /// Holds the previews, the shader parameters shared by all previews and the blocking flag; the
    /// renderer specific parts are implemented by the derived class.
    /// </summary>
    public abstract class ShaderPreviewRendererBase
    {
        /// <summary>
        /// A value of a shader parameter with one to four float components
        /// </summary>
        public class PreviewParameter
        {
            public PreviewParameter(float X) : this(1, X, 0, 0, 0) { }
            public PreviewParameter(float X, float Y) : this(2, X, Y, 0, 0) { }
            public PreviewParameter(float X, float Y, float Z) : this(3, X, Y, Z, 0) { }
            public PreviewParameter(float X, float Y, float Z, float W) : this(4, X, Y, Z, W) { }

            private PreviewParameter(int NumComponents, float X, float Y, float Z, float W)
            {
                _NumComponents = NumComponents;
                _Value = new SlimDX.Vector4(X, Y, Z, W);
            }
            /// <summary>
            /// Gets the number of used components
            /// </summary>
            public int NumComponents
            {
                get { return _NumComponents; }
            }
            /// <summary>
            /// Gets the value; unused components are 0
            /// </summary>
            public SlimDX.Vector4 Value
            {
                get { return _Value; }
            }
            private int _NumComponents;
            private SlimDX.Vector4 _Value;
        }

        /// <summary>
        /// The preview of one shader command on the window of its node control
        /// </summary>
        public class PreviewRendererData
        {
            public PreviewRendererData(ShaderCommand SC, IntPtr ControlHandle)
            {
                _ShaderCommand = SC;
                _ControlHandle = ControlHandle;
            }
            /// <summary>
            /// Gets the previewed command
            /// </summary>
            public ShaderCommand ShaderCommand
            {
                get { return _ShaderCommand; }
            }
            /// <summary>
            /// Gets the window the preview is drawn to
            /// </summary>
            public IntPtr ControlHandle
            {
                get { return _ControlHandle; }
            }
            /// <summary>
            /// Gets or sets the hash of the preview source the current effect was built from
            /// </summary>
            public int EffectHashCode
            {
                get { return _EffectHashCode; }
                set { _EffectHashCode = value; }
            }
            private ShaderCommand _ShaderCommand;
            private IntPtr _ControlHandle;
            private int _EffectHashCode;
        }

        /// <summary>
        /// Creates the renderer for previews of the given size in pixels
        /// </summary>
        protected ShaderPreviewRendererBase(int PreviewWidth, int PreviewHeight)
        {
            _PreviewWidth = PreviewWidth;
            _PreviewHeight = PreviewHeight;
            _Previews = new List<PreviewRendererData>();
            _PreviewParameters = new Dictionary<string, PreviewParameter>();
        }

        #region Abstract members
        public abstract void AddPreview(ShaderCommand Command, IntPtr ControlHandle);
        public abstract void RemovePreview(ShaderCommand Command);
        public abstract void Update();
        public abstract void RegisterTexture(string FileName, string SamplerName, TextureType_e TextureType);
        public abstract void RemoveTexture(string SamplerName);
        public abstract void RenameTexture(string OldSamplerName, string NewSamplerName);
        #endregion

        /// <summary>
        /// Sets a shader parameter for all previews
        /// </summary>
        public void SetParameter(string Name, PreviewParameter Value)
        {
            lock (_PreviewParameters)
                _PreviewParameters[Name] = Value;
        }

        /// <summary>
        /// Removes all shader parameters
        /// </summary>
        public void RemoveAllParameters()
        {
            lock (_PreviewParameters)
                _PreviewParameters.Clear();
        }

        /// <summary>
        /// Gets or sets whether Update draws nothing, e.g. while the shader is generated
        /// </summary>
        public bool PreviewBlocked
        {
            get { return _PreviewBlocked; }
            set { _PreviewBlocked = value; }
        }

        #region Members
        protected int _PreviewWidth;
        protected int _PreviewHeight;
        protected List<PreviewRendererData> _Previews;
        protected Dictionary<string, PreviewParameter> _PreviewParameters;
        protected bool _PreviewBlocked;
        #endregion
    }
}
