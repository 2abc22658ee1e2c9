/*
 * Renders shader previews with Direct3D 9 through SlimDX: one device is shared by all previews,
 * and each preview draws into its own swap chain tied to a control's window handle. The device is
 * created lazily by the first AddPreview and torn down when RemovePreview removes the last
 * preview. Update compiles each preview's effect whenever its source changes, sets the shared
 * preview parameters and the registered textures, and draws a back-buffer-sized quad. Textures are
 * keyed by sampler name and shared by every preview. When Present reports device loss, all swap
 * chains and effects are dropped, and later Update calls reset the device and rebuild the buffers
 * and swap chains once TestCooperativeLevel reports DeviceNotReset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

// DirectX 9

using SlimDX;
using SlimDX.Direct3D9;

// ShaderPlugin

using CSharpFramework.DockingViews;

// VisualShaderEditor

using VisualShaderEditor.ShaderEditorView;
using VisualShaderEditor.ShaderEditorSpecific;
using ShaderEditorBase;
using Shader = ShaderEditorBase.Shader;
using VisualShaderEditor.ShaderSpecialization;
using VisualShaderEditor.ShaderEditorSpecific;
using NodeSystem;
using CSharpFramework;


namespace VisualShaderEditor.ShaderEditorSpecific
{

    /// <summary>
    /// Renders a preview of the compiled shader with the use of DirectX 9.0c
    /// </summary>
    public class ShaderPreviewRendererDX9 : ShaderPreviewRendererBase
    {
        /// <summary>
        /// Shared by all previews. It is null until the first AddPreview and again after Deinit,
        /// and Update returns early while it is null.
        /// </summary>
        private Device _Device;      
        /// <summary>
        /// Reused for device creation, for every additional swap chain and for Reset.
        /// DeviceWindowHandle is overwritten before each of those uses, so it holds whatever the
        /// last call set.
        /// </summary>
        private PresentParameters _PresentParameters;
        /// <summary>
        /// PositionRhw means the positions are already in screen pixels, so the device does no
        /// vertex transform. The order and sizes must match Vertex2D.
        /// </summary>
        VertexFormat _VertexFormat = VertexFormat.PositionRhw | VertexFormat.Diffuse | VertexFormat.Texture1;
        /// <summary>
        /// Bytes per vertex: 4 floats of position and rhw, 1 packed colour int and 2
        /// texture-coordinate floats, each 4 bytes, giving 28. It is used as the stream stride and
        /// to size the vertex buffer.
        /// </summary>
        int _VertexSize = (4 + 1 + 2) * 4;

        /// <summary>
        /// Every entry is bound to each effect that has a parameter of the same name. Entries are
        /// disposed in RemoveTexture and Deinit.
        /// </summary>
        private Dictionary<string, BaseTexture> _Textures;
        /// <summary>
        /// Both quad buffers live in the default pool, so they are disposed before Device.Reset and
        /// recreated afterwards.
        /// </summary>
        private VertexBuffer _VB2DDisplay;
        private IndexBuffer _IB2DDisplay;
        /// <summary>
        /// Set when Present reports DeviceLost. While it is true, Update only tries to recover and
        /// draws nothing.
        /// </summary>
        private bool _DeviceLost;
        /// <summary>
        /// Guards against a re-entrant Update call, which returns at once. It is cleared in
        /// Update's finally block.
        /// </summary>
        private bool _IsRendering;
        /// <summary>
        /// Created in Init and disposed in Deinit together with the device.
        /// </summary>
        private Direct3D _D3D;


        /// <summary>
        /// PreviewRendererDataDX9 which contains the a effect for every of these
        /// handle objects that needs a different shader : a handle object needs
        /// a different shader when one if it's properties changes
        /// </summary>
        private class PreviewRendererDataDX9 : PreviewRendererData
        {
            /// <summary>
            /// Compiled from the command's preview source. It stays null when compilation fails or
            /// after device loss, and Update then skips this preview.
            /// </summary>
            private Effect _ShaderEffect;
            /// <summary>
            /// Forces a compile on the next Update even when the source hash has not changed. It is
            /// set back to true on device loss because the effect is disposed then.
            /// </summary>
            private bool _FirsTimeCompile = true;
            /// <summary>
            /// For the preview that created the device this is the device's implicit swap chain 0.
            /// Every other preview holds an additional swap chain.
            /// </summary>
            private SwapChain _SwapChain;

            /// <summary>
            /// Creates a new shader preview renderer data
            /// </summary>
            /// <param name="SwapChain">The swap chain</param>
            /// <param name="SC"></param>
            /// <param name="ControlHandle"></param>
            public PreviewRendererDataDX9(SwapChain SwapChain, ShaderCommand SC, IntPtr ControlHandle) : base(SC, ControlHandle)
            {
                _SwapChain = SwapChain;
            }  

            /// <summary>
            /// Gets / Sets the swap chain
            /// </summary>
            public SwapChain SwapChain
            {
                get
                {
                    return _SwapChain;
                }

                set
                {
                    _SwapChain = value;
                }
            }

            /// <summary>
            /// Gets / Sets the shader effect
            /// </summary>
            public Effect ShaderEffect
            {
                get
                {
                    return _ShaderEffect;
                }

                set
                {
                    _ShaderEffect = value;
                }
            }

            /// <summary>
            /// Set to true if the preview shader source has to be compiled the first time
            /// </summary>
            public bool FirstTimeCompile
            {
                get
                {
                    return _FirsTimeCompile;
                }

                set
                {
                    _FirsTimeCompile = value;
                }
            }
        }

        /// <summary>
        /// Creates a new preview renderer
        /// </summary>
        /// <param name="PreviewWidth"></param>
        /// <param name="PreviewHeight"></param>
        public ShaderPreviewRendererDX9(int PreviewWidth, int PreviewHeight)
            : base(PreviewWidth, PreviewHeight)
        {
            // Every preview shares this back buffer size. CreateDisplayBuffers builds the quad
            // from the same width and height, so the quad covers the whole back buffer.
            _PresentParameters = new PresentParameters();
            _PresentParameters.BackBufferWidth = PreviewWidth;
            _PresentParameters.BackBufferHeight = PreviewHeight;
            _PresentParameters.BackBufferCount = 1;
            _PresentParameters.Windowed = true;
                       
            _Textures = new Dictionary<string, BaseTexture>();

            // Tells SlimDX not to throw on DeviceLost, so Present returns that code and Update can
            // handle the loss itself.
            Configuration.AddResultWatch(SlimDX.Direct3D9.ResultCode.DeviceLost, ResultWatchFlags.AlwaysIgnore);

            _IsRendering = false;
        }

        /// <summary>
        /// Adds a new effect
        /// </summary>
        /// <param name="Command"></param>
        /// <param name="ControlHandle">the window id that the swap chain should use</param>
        public override void AddPreview(ShaderCommand Command, IntPtr ControlHandle)
        {
            SwapChain s = null;

            // The first preview creates the device with its own window as the device window and
            // takes implicit swap chain 0. Later previews get an additional swap chain built from
            // the shared present parameters with their own handle.
            if (_Device == null)
            {
                Init(ControlHandle);

                s = _Device.GetSwapChain(0);
            }
            else
            {
                _PresentParameters.DeviceWindowHandle = ControlHandle;
                s = new SwapChain(_Device, _PresentParameters);
            }

            if (s == null)
                throw new Exception("null swap chain!");

            PreviewRendererDataDX9 Renderer = new PreviewRendererDataDX9(s, Command, ControlHandle);
            // Adding the preview is all this step does. The effect is compiled lazily by the next
            // Update because FirstTimeCompile starts true.
            _Previews.Add(Renderer);          
        }

        /// <summary>
        /// Deletes a preview effect
        /// </summary>
        /// <param name="Command"></param>
        public override void RemovePreview(ShaderCommand Command)
        {
            // Finds the first preview whose command equals Command under ==, and disposes its
            // effect and swap chain before the preview is dropped.
            PreviewRendererDataDX9 PreviewGradient = null;

            foreach (PreviewRendererDataDX9 Gradient in _Previews)
            {
                if (Gradient.ShaderCommand == Command)
                {
                    if (Gradient.ShaderEffect != null)
                        Gradient.ShaderEffect.Dispose();

                    if (Gradient.SwapChain != null)
                        Gradient.SwapChain.Dispose();

                    PreviewGradient = Gradient;

                    break;
                }
            }

            // An unknown command leaves every texture and preview untouched.
            if (PreviewGradient == null)
                return;

            // remove the gradient texture
            if (PreviewGradient.ShaderCommand.GetAttribute("SamplerHint") != "Custom_Texture" && PreviewGradient.ShaderCommand.GetAttribute("SamplerHint") != "Cubemap" && PreviewGradient.ShaderCommand.GetAttribute("SamplerHint") != "Texture3D")
            {
                // Any sampler hint other than Custom_Texture, Cubemap or Texture3D is itself the
                // key of the texture. Because _Textures is shared, this removes the texture for
                // every preview that uses that name.
                RemoveTexture(PreviewGradient.ShaderCommand.GetAttribute("SamplerHint"));
            }
            else
            {
                // Custom textures, cubemaps and 3D textures are keyed by the EngineName property's
                // value when that property exists, otherwise by the SamplerName attribute.
                if (PreviewGradient.ShaderCommand.GetPropertyByName("EngineName") != null)
                    RemoveTexture(PreviewGradient.ShaderCommand.GetPropertyByName("EngineName").Value);
                else
                    RemoveTexture(PreviewGradient.ShaderCommand.GetAttribute("SamplerName"));
            }


            _Previews.Remove(PreviewGradient);

            // Removing the last preview disposes the device, the quad buffers and all textures, so
            // the next AddPreview builds a fresh device.
            if (_Previews.Count == 0)
                Deinit();
        }        	
      

        /// <summary>
        /// Updates the preview, eg. sets the parameters into
        /// the shaders and renders the preview
        /// </summary>
        public override void Update()
        {
            if (_Device == null || _IsRendering || _PreviewBlocked)
                return;

            // Set before the try block so that the finally block clears it on every exit path,
            // early returns included.
            _IsRendering = true;			

            try
            {
            // test if device is lost
            if (_DeviceLost)
            {
                // Reset can only succeed once the device reports DeviceNotReset. While it is still
                // lost, Update returns and tries again on a later call.
                if (_Device.TestCooperativeLevel() == SlimDX.Direct3D9.ResultCode.DeviceNotReset)
                {
                    if (_Previews.Count > 0)
                    {
                        // After Reset the implicit swap chain belongs to the device window, so the
                        // first preview's handle is made the device window.
                        _PresentParameters.DeviceWindowHandle = _Previews[0].ControlHandle;
                        // Unbinds the default-pool quad buffers and disposes them, because
                        // Direct3D 9 cannot reset a device while default-pool resources still
                        // exist.
                        _Device.Indices = null;
                        _Device.SetStreamSource(0, null, 0, 0);
                        _VB2DDisplay.Dispose();
                        _IB2DDisplay.Dispose();
                        Result r = _Device.Reset(_PresentParameters);

                        _DeviceLost = false;
                        // Recreates the quad buffers, which also clears _DeviceLost.
                        CreateDisplayBuffers();

                        (_Previews[0] as PreviewRendererDataDX9).SwapChain = _Device.GetSwapChain(0);

                        // Each preview after the first gets a new additional swap chain for its
                        // own window handle.
                        foreach (PreviewRendererDataDX9 GradientData in _Previews)
                        {
                            if (GradientData != _Previews[0])
                            {
                                _PresentParameters.DeviceWindowHandle = GradientData.ControlHandle;
                                GradientData.SwapChain = new SwapChain(_Device, _PresentParameters);
                            }
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
					
                    return;
                }                
            }

            // The quad's buffers and vertex format are bound once and reused by every preview
            // drawn in this call.
            _Device.Indices = _IB2DDisplay;
            _Device.SetStreamSource(0, _VB2DDisplay, 0, _VertexSize);
            _Device.VertexFormat = _VertexFormat;


            foreach (PreviewRendererDataDX9 Renderer in _Previews)
            {
                // A preview with empty source gets no effect and draws nothing.
                if (Renderer.ShaderCommand.PreviewShaderSource.Length == 0)
                    continue;


                // Recompiles when the preview is marked for a first compile or when the source's
                // hash differs from the hash stored at the last compile.
                if (Renderer.FirstTimeCompile || Renderer.EffectHashCode != Renderer.ShaderCommand.PreviewShaderSource.GetHashCode())
                {
                    // create effect
                    if (Renderer.ShaderEffect != null)
                    {
                        Renderer.ShaderEffect.Dispose();
                        Renderer.ShaderEffect = null;
                    }

                    try
                    {
                        // Compile errors are swallowed and the effect stays null. The hash is
                        // still recorded below, so a failing source is not recompiled every frame
                        // until it changes.
                        Renderer.ShaderEffect = Effect.FromString(_Device, Renderer.ShaderCommand.PreviewShaderSource, ShaderFlags.None);
                    }
                    catch (Direct3D9Exception)
                    {                        
                    }
                    catch (CompilationException)
                    {
                    }

                    Renderer.EffectHashCode = Renderer.ShaderCommand.PreviewShaderSource.GetHashCode();
                    Renderer.FirstTimeCompile = false;
                }

                if (Renderer.ShaderEffect == null)
                {
                    continue;
                }

                // Every preview effect must provide a technique named PreviewShader.
                Renderer.ShaderEffect.Technique = "PreviewShader";

                // Renders into this preview's own back buffer. The surface is disposed after
                // Present on both exit paths.
                Surface target = Renderer.SwapChain.GetBackBuffer(0);

                _Device.SetRenderTarget(0, target);

				
                // render scene

                _Device.BeginScene();
                _Device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, (Color4)Color.Black, 1.0f, 0);


                // assign the handle values to the shader
                Renderer.ShaderEffect.SetValue<float>("PreviewTime", System.Environment.TickCount * 0.001f);
                // TimeOfDay comes from the node manager's current time. The PreviewTime set just
                // above is TickCount in seconds, so 12345 ms becomes 12.345.
                Renderer.ShaderEffect.SetValue<float>("TimeOfDay", EditorManager.RendererNodeManager.GetCurrentTime());
                // set fog color default
                Renderer.ShaderEffect.SetValue<Color4>("gFogColor", (Color4)Color.Gray);

                // set parameter
                bool lockTaken = false;
                try
                {
                    // The lock is held for the whole loop, so any code that locks the same
                    // dictionary cannot change it while it is being iterated.
                    System.Threading.Monitor.Enter(_PreviewParameters, ref lockTaken);
                    foreach (KeyValuePair<string, PreviewParameter> pair in _PreviewParameters)
                    {
                        // Parameters that this effect does not declare are skipped.
                        EffectHandle parameter = Renderer.ShaderEffect.GetParameter(null, pair.Key);
                        if (parameter == null)
                            continue;

                        // NumComponents picks how many leading components of Value are sent. For
                        // example, 3 with a Value of (0.2, 0.4, 0.6, 1) sets the vector (0.2, 0.4,
                        // 0.6). Any other count sets nothing.
                        switch (pair.Value.NumComponents)
                        {
                            case 1:
                                Renderer.ShaderEffect.SetValue<float>(pair.Key, pair.Value.Value.X);
                                break;

                            case 2:
                                Renderer.ShaderEffect.SetValue<SlimDX.Vector2>(pair.Key, new SlimDX.Vector2(pair.Value.Value.X, pair.Value.Value.Y));
                                break;

                            case 3:
                                Renderer.ShaderEffect.SetValue<SlimDX.Vector3>(pair.Key, new SlimDX.Vector3(pair.Value.Value.X, pair.Value.Value.Y, pair.Value.Value.Z));
                                break;

                            case 4:
                                Renderer.ShaderEffect.SetValue<SlimDX.Vector4>(pair.Key, new SlimDX.Vector4(pair.Value.Value.X, pair.Value.Value.Y, pair.Value.Value.Z, pair.Value.Value.W));
                                break;
                        }
                    }
                }
                finally
                {
                    if (lockTaken) System.Threading.Monitor.Exit(_PreviewParameters);
                }

                // assign the texture values to the shader
                foreach (KeyValuePair<string, BaseTexture> pair in _Textures)
                {
                    // Binds each registered texture to the effect parameter of the same name. A
                    // failed bind is ignored, so the preview still draws.
                    EffectHandle parameter = Renderer.ShaderEffect.GetParameter(null, pair.Key);
                    try
                    {
                        if (parameter != null)
                        {
                            Renderer.ShaderEffect.SetTexture(parameter, pair.Value);
                        }
                    }
                    catch (Exception e)
                    {
                        // ignore the exception
                    }
                }


                // render
                Renderer.ShaderEffect.Begin(FX.None);
                Renderer.ShaderEffect.BeginPass(0);
                // Draws 2 triangles from 4 vertices and the 6 indices (0,1,3) and (1,2,3), which
                // together cover the back buffer.
                _Device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, 4, 0, 2);
                Renderer.ShaderEffect.EndPass();
                Renderer.ShaderEffect.End();


                _Device.EndScene();

                // On DeviceLost every preview's swap chain and effect are disposed and the
                // previews are marked for a fresh compile. The remaining previews are not drawn in
                // this call, and recovery happens on later Update calls.
                if (Renderer.SwapChain.Present(Present.None) == SlimDX.Direct3D9.ResultCode.DeviceLost)
                {
                    _DeviceLost = true;

                    foreach (PreviewRendererDataDX9 GradientData in _Previews)
                    {
                        GradientData.SwapChain.Dispose();

                        if (GradientData.ShaderEffect != null)
                            GradientData.ShaderEffect.Dispose();

                        GradientData.ShaderEffect = null;
                        GradientData.FirstTimeCompile = true;
                        GradientData.SwapChain = null;
                    }                 

                    target.Dispose();
                    target = null;
					

                    return;
                }
            	
                target.Dispose();
                target = null;


            }
		
            }
            finally
            {
                // Always cleared so that the next Update can render.
                _IsRendering = false;
            }
        }

        /// <summary>
        /// Registers a texture
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="SamplerName"></param>
        public override void RegisterTexture(string FileName, string SamplerName, Shader.TextureType_e TextureType)
        {
            // Drops any existing entry under the name first, because Dictionary.Add throws on a
            // duplicate key.
            if (_Textures.ContainsKey(SamplerName))
                _Textures.Remove(SamplerName);

            try
            {
                // The texture is loaded on the current device, chosen by type: volume, cube or 2D.
                // A failed load is ignored, which leaves no entry under SamplerName.
                if (Shader.TextureType_e.Texture3D == TextureType)
                    _Textures.Add(SamplerName, VolumeTexture.FromFile(_Device, FileName));
                else if (Shader.TextureType_e.Cubemap == TextureType)
                    _Textures.Add(SamplerName, CubeTexture.FromFile(_Device, FileName));
                else
                    _Textures.Add(SamplerName, Texture.FromFile(_Device, FileName));
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Removes a texture
        /// </summary>
        /// <param name="SamplerName"></param>
        public override void RemoveTexture(string SamplerName)
        {
            // Unknown names are ignored. A known texture is disposed before its entry is removed.
            if (_Textures.ContainsKey(SamplerName))
            {
                if (_Textures[SamplerName] != null)
                {
                    _Textures[SamplerName].Dispose();
                    _Textures[SamplerName] = null;
                }

                _Textures.Remove(SamplerName);
            }
        }


        /// <summary>
        /// Renames the registers texture
        /// </summary>
        /// <param name="OldSamplerName"></param>
        /// <param name="NewSamplerName"></param>
        public override void RenameTexture(string OldSamplerName, string NewSamplerName)
        {
            // A rename to the same name, or from a name that is not registered, does nothing.
            if (OldSamplerName == NewSamplerName)
                return;

            if (!_Textures.ContainsKey(OldSamplerName))
                return;

            BaseTexture Tex = _Textures[OldSamplerName];

            // If NewSamplerName is already registered, that entry is kept, and the texture under
            // the old name is no longer referenced by the dictionary.
            if (!_Textures.ContainsKey(NewSamplerName))
                _Textures.Add(NewSamplerName, Tex);

            _Textures.Remove(OldSamplerName);
        }

        /// <summary>
        /// Inits the device and 2d drawable vertex and index buffer
        /// </summary>
        private void Init(IntPtr InitialHandle)
        {
            // The first preview's control becomes the device window, and its swap chain becomes
            // implicit swap chain 0.
            _PresentParameters.DeviceWindowHandle = InitialHandle;

            _D3D = new Direct3D();
            // Uses adapter 0 with a hardware device. FpuPreserve stops Direct3D from switching the
            // FPU to single precision, so the application's double math keeps its accuracy.
            _Device = new Device(_D3D, 0, DeviceType.Hardware, InitialHandle, CreateFlags.FpuPreserve, _PresentParameters);

            CreateDisplayBuffers();
        }

        /// <summary>
        /// Creates and fills the 2d drawable vertex and index buffer in the default pool
        /// </summary>
        private void CreateDisplayBuffers()
        {
            // create 2d vertex + index buffer
            _VB2DDisplay = new VertexBuffer(_Device, 4 * _VertexSize, Usage.None, _VertexFormat, Pool.Default);
            // 12 bytes hold 6 indices, because the true flag selects 16-bit indices.
            _IB2DDisplay = new IndexBuffer(_Device, 12, Usage.None, Pool.Default, true);

            Vertex2D[] vertices = new Vertex2D[4];

            // Corners run clockwise from the top-left in pixels, with texture coordinates from 0
            // to 1. For a 256x256 back buffer they are (0,0), (256,0), (256,256) and (0,256).
            vertices[0] = new Vertex2D(new Vector2(0.0f, 0.0f), Color.White, new Vector2(0.0f, 0.0f));
            vertices[1] = new Vertex2D(new Vector2(_PresentParameters.BackBufferWidth, 0.0f), Color.White, new Vector2(1.0f, 0.0f));
            vertices[2] = new Vertex2D(new Vector2(_PresentParameters.BackBufferWidth, _PresentParameters.BackBufferHeight), Color.White, new Vector2(1.0f, 1.0f));
            vertices[3] = new Vertex2D(new Vector2(0.0f, _PresentParameters.BackBufferHeight), Color.White, new Vector2(0.0f, 1.0f));

            short[] indices = new short[6];
            // The two triangles 0-1-3 and 1-2-3 share the diagonal from vertex 1 to vertex 3.
            indices[0] = 0;
            indices[1] = 1;
            indices[2] = 3;

            indices[3] = 1;
            indices[4] = 2;
            indices[5] = 3;

            // Offset 0 and size 0 lock the whole buffer.
            DataStream Stream = _VB2DDisplay.Lock(0, 0, LockFlags.None);
            Stream.WriteRange<Vertex2D>(vertices);
            _VB2DDisplay.Unlock();

            Stream = _IB2DDisplay.Lock(0, 0, LockFlags.None);
            Stream.WriteRange<short>(indices);
            _IB2DDisplay.Unlock();

            // Recovery in Update relies on this to end the lost state once the buffers are
            // rebuilt.
            _DeviceLost = false;
        }


        /// <summary>
        /// Frees the device and 2d drawable vertex and index buffer
        /// </summary>
        private void Deinit()
        {
            // Frees everything Init and the texture registration created. Dispose is only called
            // on the buffers when they exist.
            if (_VB2DDisplay != null)
            {
                _VB2DDisplay.Dispose();
                _VB2DDisplay = null;
            }

            if (_IB2DDisplay != null)
            {
                _IB2DDisplay.Dispose();
                _IB2DDisplay = null;
            }

            // delete the textures
            foreach (BaseTexture Tex in _Textures.Values)
            {
                Tex.Dispose();
            }

            _Textures.Clear();

            _D3D.Dispose();
            _Device.Dispose();
            // With a null device Update returns early, and the next AddPreview calls Init again.
            _Device = null;
        }

        /// <summary>
        /// Used to draw the material on a plane
        /// </summary>
        private struct Vertex2D
        {
            /// <summary>
            /// The field order and sizes (16 + 4 + 8 = 28 bytes) must match _VertexFormat and
            /// _VertexSize.
            /// </summary>
            public Vector4 PositionRHW;
            public int Color;
            public Vector2 TexCoord0;

            public Vertex2D(Vector2 Position, Color Color, Vector2 TexCoord)
            {
                // z of 0 and rhw of 1 make this a pretransformed pixel position at the near plane.
                this.PositionRHW = new Vector4(Position, 0, 1);
                // Packed as an ARGB int, the form the Diffuse vertex component takes.
                this.Color = Color.ToArgb();
                this.TexCoord0 = TexCoord;
            }
        }
    }
}
