// Stand-in for SlimDX.Direct3D9, the renderer: a device without a GPU that keeps the state it is given and draws nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace SlimDX.Direct3D9
{
  public static class ResultCode
  {
    public static Result Success { get { return new Result(0); } }

    public static Result DeviceLost { get { return new Result(unchecked((int)0x88760868)); } }

    public static Result DeviceNotReset { get { return new Result(unchecked((int)0x88760869)); } }
  }

  public class Direct3D9Exception : SlimDXException
  {
    public Direct3D9Exception(string message) : base(message) { }
  }

  [Flags]
  public enum VertexFormat { None = 0, PositionRhw = 0x004, Diffuse = 0x040, Texture1 = 0x100 }

  [Flags]
  public enum ClearFlags { Target = 1, ZBuffer = 2, Stencil = 4 }

  [Flags]
  public enum CreateFlags { None = 0, FpuPreserve = 0x02 }

  [Flags]
  public enum LockFlags { None = 0 }

  [Flags]
  public enum Usage { None = 0 }

  [Flags]
  public enum ShaderFlags { None = 0 }

  [Flags]
  public enum FX { None = 0 }

  [Flags]
  public enum Present { None = 0 }

  public enum Pool { Default = 0, Managed = 1 }

  public enum DeviceType { Hardware = 1, Reference = 2 }

  public enum PrimitiveType { TriangleList = 4 }

  /// <summary>Base of every object the device creates.</summary>
  public abstract class ComObject : IDisposable
  {
    public bool Disposed { get; private set; }

    /// <summary>
    /// Only marks the object disposed; SlimDX releases the underlying COM object, but here nothing
    /// is freed.
    /// </summary>
    public void Dispose() { Disposed = true; }
  }

  public class Direct3D : ComObject { }

  public class PresentParameters
  {
    public int BackBufferWidth { get; set; }
    public int BackBufferHeight { get; set; }
    public int BackBufferCount { get; set; }
    public bool Windowed { get; set; }
    public IntPtr DeviceWindowHandle { get; set; }

    internal PresentParameters Clone() { return (PresentParameters)MemberwiseClone(); }
  }

  public class Surface : ComObject { }

  public class SwapChain : ComObject
  {
    readonly Surface _backBuffer = new Surface();

    public SwapChain(Device device, PresentParameters presentParameters)
    {
      Device = device;
      PresentParameters = presentParameters.Clone();
    }

    public Device Device { get; private set; }

    public PresentParameters PresentParameters { get; private set; }

    public Surface GetBackBuffer(int index) { return _backBuffer; }

    /// <summary>Shows the back buffer; the device's result, e.g. DeviceLost, is returned.</summary>
    public Result Present(Present flags) { return Configuration.Check(Device.CooperativeLevel); }
  }

  public class Device : ComObject
  {
    readonly SwapChain _implicitSwapChain;

    public Device(Direct3D direct3D, int adapter, DeviceType deviceType, IntPtr controlHandle, CreateFlags createFlags, PresentParameters presentParameters)
    {
      CooperativeLevel = ResultCode.Success;
      _implicitSwapChain = new SwapChain(this, presentParameters);
    }

    /// <summary>What TestCooperativeLevel and Present report.</summary>
    internal Result CooperativeLevel { get; private set; }

    public IndexBuffer Indices { get; set; }

    public VertexFormat VertexFormat { get; set; }

    VertexBuffer _streamSource;
    Surface _renderTarget;
    bool _inScene;

    public SwapChain GetSwapChain(int index) { return _implicitSwapChain; }

    public Result TestCooperativeLevel() { return CooperativeLevel; }

    /// <summary>
    /// The new parameters are ignored: the swap chain keeps its creation values, whereas a real
    /// Reset applies the new back buffer size.
    /// </summary>
    public Result Reset(PresentParameters presentParameters)
    {
      CooperativeLevel = ResultCode.Success;
      return ResultCode.Success;
    }

    public Result SetStreamSource(int stream, VertexBuffer streamData, int offsetInBytes, int stride)
    {
      _streamSource = streamData;
      return ResultCode.Success;
    }

    public Result SetRenderTarget(int targetIndex, Surface target)
    {
      _renderTarget = target;
      return ResultCode.Success;
    }

    public Result BeginScene()
    {
      _inScene = true;
      return ResultCode.Success;
    }

    public Result EndScene()
    {
      _inScene = false;
      return ResultCode.Success;
    }

    public Result Clear(ClearFlags clearFlags, Color4 color, float zdepth, int stencil) { return ResultCode.Success; }

    public Result DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertexIndex, int minimumVertexIndex, int numberOfVertices, int startIndex, int primitiveCount)
    {
      if (!_inScene)
        throw new Direct3D9Exception("DrawIndexedPrimitives outside BeginScene/EndScene.");
      return ResultCode.Success;
    }
  }

  /// <summary>A buffer in memory; Lock hands out a stream over it.</summary>
  public abstract class Resource : ComObject
  {
    protected byte[] _data;

    /// <summary>
    /// Size and flags are ignored: the stream spans the whole buffer with Position at offset,
    /// whereas a SlimDX lock gives a stream over the locked range only.
    /// </summary>
    public DataStream Lock(int offset, int size, LockFlags flags)
    {
      return new DataStream(_data) { Position = offset };
    }

    public Result Unlock() { return ResultCode.Success; }
  }

  public class VertexBuffer : Resource
  {
    public VertexBuffer(Device device, int sizeInBytes, Usage usage, VertexFormat format, Pool pool) { _data = new byte[sizeInBytes]; }
  }

  public class IndexBuffer : Resource
  {
    public IndexBuffer(Device device, int sizeInBytes, Usage usage, Pool pool, bool sixteenBit) { _data = new byte[sizeInBytes]; }
  }

  public class BaseTexture : ComObject
  {
    /// <summary>Reads the file; a missing file fails like the device does.</summary>
    protected BaseTexture(string fileName)
    {
      // Only the file's existence is checked and no image is decoded, so unlike D3DX a file with
      // any content loads.
      if (!File.Exists(fileName))
        throw new Direct3D9Exception("D3DXERR_INVALIDDATA: " + fileName);
      FileName = fileName;
    }

    public string FileName { get; private set; }
  }

  public class Texture : BaseTexture
  {
    Texture(string fileName) : base(fileName) { }

    public static Texture FromFile(Device device, string fileName) { return new Texture(fileName); }
  }

  public class CubeTexture : BaseTexture
  {
    CubeTexture(string fileName) : base(fileName) { }

    public static CubeTexture FromFile(Device device, string fileName) { return new CubeTexture(fileName); }
  }

  public class VolumeTexture : BaseTexture
  {
    VolumeTexture(string fileName) : base(fileName) { }

    public static VolumeTexture FromFile(Device device, string fileName) { return new VolumeTexture(fileName); }
  }

  /// <summary>Names a technique or parameter of an effect.</summary>
  public class EffectHandle
  {
    public EffectHandle(string name) { Name = name; }

    public string Name { get; private set; }

    public static implicit operator EffectHandle(string name) { return name == null ? null : new EffectHandle(name); }
  }

  /// <summary>
  /// An effect from source: the techniques and the parameters it declares are read from the source;
  /// the values set are kept by parameter name.
  /// </summary>
  public class Effect : ComObject
  {
    readonly Dictionary<string, object> _values = new Dictionary<string, object>();
    readonly HashSet<string> _techniques = new HashSet<string>();
    EffectHandle _technique;

    Effect(string source)
    {
      Source = source;
      foreach (Match match in Regex.Matches(source, @"\btechnique\s+(\w+)"))
        _techniques.Add(match.Groups[1].Value);
      if (_techniques.Count == 0)
        throw new CompilationException("The effect declares no technique.");
    }

    public static Effect FromString(Device device, string sourceData, ShaderFlags flags) { return new Effect(sourceData); }

    public string Source { get; private set; }

    public EffectHandle Technique
    {
      get { return _technique; }
      set
      {
        if (value == null || !_techniques.Contains(value.Name))
          throw new Direct3D9Exception("Unknown technique " + (value == null ? "null" : value.Name));
        _technique = value;
      }
    }

    /// <summary>The handle of a top-level parameter declared in the source, or null.</summary>
    public EffectHandle GetParameter(EffectHandle parameter, string name)
    {
      // Matches the source text rather than compiled parameters, so any word followed by the name
      // counts, even inside a function; the parent handle is ignored.
      return Regex.IsMatch(Source, @"\b\w+\s+" + Regex.Escape(name) + @"\b") ? new EffectHandle(name) : null;
    }

    public Result SetValue<T>(EffectHandle parameter, T value) where T : struct
    {
      _values[parameter.Name] = value;
      return ResultCode.Success;
    }

    public Result SetTexture(EffectHandle parameter, BaseTexture texture)
    {
      _values[parameter.Name] = texture;
      return ResultCode.Success;
    }

    /// <summary>
    /// Always one pass, whatever the technique; Direct3D returns the technique's own pass count.
    /// </summary>
    public int Begin(FX flags) { return 1; }

    public Result BeginPass(int pass) { return ResultCode.Success; }

    public Result EndPass() { return ResultCode.Success; }

    public Result End() { return ResultCode.Success; }
  }
}
