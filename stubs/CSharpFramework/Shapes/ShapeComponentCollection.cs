// Stand-in for the editor framework: the components attached to a shape.
using System;
using System.Collections.Generic;

namespace CSharpFramework.Shapes
{
  [Serializable]
  public class ShapeComponentCollection : List<ShapeComponent>
  {
  }
}
