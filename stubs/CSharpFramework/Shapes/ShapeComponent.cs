// Stand-in for the editor framework: a component attached to a shape, backed by a native engine component.
using System;

namespace CSharpFramework.Shapes
{
  [Serializable]
  public class ShapeComponent
  {
    public ShapeComponent(string componentClass)
    {
      ComponentClass = componentClass;
    }

    /// <summary>The engine's class name of the component.</summary>
    public string ComponentClass { get; private set; }

    /// <summary>The native component; zero until the engine instance created it.</summary>
    [NonSerialized]
    public IntPtr NativePtr = IntPtr.Zero;
  }
}
