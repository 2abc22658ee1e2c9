// Stand-in for the editor framework: builds the scene's visibility zones and hands them to the engine.
using System;
using System.Collections.Generic;
using CSharpFramework.Shapes;

namespace CSharpFramework.Scene
{
  public abstract class IVisibilityBuilder
  {
    List<ShapeBase> _zones = new List<ShapeBase>();

    /// <summary>The visibility zone shapes of the scene.</summary>
    public List<ShapeBase> VisibilityZones
    {
      get { return _zones; }
    }

    /// <summary>False: the engine sees the whole scene, no zones are built.</summary>
    public bool UseInEngine { get; set; } = true;

    public virtual bool ApplyToEngine()
    {
      return true;
    }

    /// <summary>Takes the zones of the scene.</summary>
    public virtual bool Reset(IScene pScene)
    {
      _zones.Clear();
      if (pScene == null)
        return false;
      foreach (ShapeBase shape in pScene.AllShapes)
        if (shape is VisibilityZoneShape)
          _zones.Add(shape);
      return true;
    }

    public virtual void Dispose()
    {
    }
  }
}
