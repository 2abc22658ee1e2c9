// Stand-in for the editor framework: curves of points with tangents (colour curves of a particle layer, …), Y normalised to 0..1.
using System;
using System.Collections.Generic;
using CSharpFramework.Math;

namespace CSharpFramework.BaseTypes
{
  [Serializable]
  public class CurvePoint
  {
    public Vector2F Position;
    public Vector2F TangentIn;
    public Vector2F TangentOut;
  }

  [Serializable]
  public class Curve
  {
    List<CurvePoint> _points = new List<CurvePoint>();

    public List<CurvePoint> Points
    {
      get { return _points; }
    }

    /// <summary>The point at the index, added (with the points before it) if the curve is shorter.</summary>
    public CurvePoint SetCurvePoint(float fIndex)
    {
      int i = (int)fIndex;
      while (_points.Count <= i)
        _points.Add(new CurvePoint());
      return _points[i];
    }
  }

  [Serializable]
  public class ColorCurves
  {
    public Curve ColorCurveR = new Curve();
    public Curve ColorCurveG = new Curve();
    public Curve ColorCurveB = new Curve();
    public Curve ColorCurveA = new Curve();
  }

  [Serializable]
  public class CurveDefinition
  {
    public ColorCurves Curves = new ColorCurves();
  }
}
