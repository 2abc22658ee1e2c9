// Stand-in for SlimDX, the Direct3D wrapper: results, result watches, vectors, colours and data streams.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SlimDX
{
  /// <summary>The result code of a call.</summary>
  public struct Result : IEquatable<Result>
  {
    public Result(int code) { Code = code; }

    public int Code { get; private set; }

    public bool IsSuccess { get { return Code >= 0; } }

    public bool IsFailure { get { return Code < 0; } }

    public bool Equals(Result other) { return Code == other.Code; }

    public override bool Equals(object obj) { return obj is Result && Equals((Result)obj); }

    public override int GetHashCode() { return Code; }

    public static bool operator ==(Result left, Result right) { return left.Code == right.Code; }

    public static bool operator !=(Result left, Result right) { return left.Code != right.Code; }
  }

  public enum ResultWatchFlags { AlwaysIgnore, Throw }

  /// <summary>Which failing results throw an exception.</summary>
  public static class Configuration
  {
    static readonly Dictionary<Result, ResultWatchFlags> _watches = new Dictionary<Result, ResultWatchFlags>();

    public static void AddResultWatch(Result result, ResultWatchFlags flags) { _watches[result] = flags; }

    /// <summary>Throws for a failing result unless it is watched with AlwaysIgnore.</summary>
    internal static Result Check(Result result)
    {
      ResultWatchFlags flags;
      if (result.IsFailure && !(_watches.TryGetValue(result, out flags) && flags == ResultWatchFlags.AlwaysIgnore))
        throw new SlimDXException(result);
      return result;
    }
  }

  public class SlimDXException : Exception
  {
    public SlimDXException(string message) : base(message) { }

    public SlimDXException(Result result) : base("Call failed with result 0x" + result.Code.ToString("X8")) { ResultCode = result; }

    public Result ResultCode { get; private set; }
  }

  public class CompilationException : SlimDXException
  {
    public CompilationException(string message) : base(message) { }
  }

  [StructLayout(LayoutKind.Sequential)]
  public struct Vector2
  {
    public float X, Y;

    public Vector2(float x, float y) { X = x; Y = y; }
  }

  [StructLayout(LayoutKind.Sequential)]
  public struct Vector3
  {
    public float X, Y, Z;

    public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
  }

  [StructLayout(LayoutKind.Sequential)]
  public struct Vector4
  {
    public float X, Y, Z, W;

    public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }

    public Vector4(Vector2 value, float z, float w) : this(value.X, value.Y, z, w) { }
  }

  [StructLayout(LayoutKind.Sequential)]
  public struct Color4
  {
    public float Alpha, Red, Green, Blue;

    public Color4(float alpha, float red, float green, float blue) { Alpha = alpha; Red = red; Green = green; Blue = blue; }

    public static explicit operator Color4(System.Drawing.Color color)
    {
      return new Color4(color.A / 255.0f, color.R / 255.0f, color.G / 255.0f, color.B / 255.0f);
    }
  }

  /// <summary>A stream over a block of memory, e.g. a locked buffer.</summary>
  public class DataStream : System.IO.MemoryStream
  {
    public DataStream(byte[] buffer) : base(buffer, true) { }

    /// <summary>Writes the elements' bytes at the current position.</summary>
    public void WriteRange<T>(T[] data) where T : struct
    {
      int size = Marshal.SizeOf(typeof(T));
      byte[] bytes = new byte[size * data.Length];
      GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
      try
      {
        Marshal.Copy(handle.AddrOfPinnedObject(), bytes, 0, bytes.Length);
      }
      finally
      {
        handle.Free();
      }
      Write(bytes, 0, bytes.Length);
    }
  }
}
