// Stand-in for the editor framework: the editor's shared random number generator.
using System;

namespace CSharpFramework.Math
{
  public static class MathHelpers
  {
    public static Random RandomGenerator { get; } = new Random();
  }
}
