// Stand-in for the editor framework: a colour of four floats.
using System;

namespace CSharpFramework.BaseTypes
{
  [Serializable]
  public struct Color4F
  {
    public float R;
    public float G;
    public float B;
    public float A;
  }
}
