// Stand-in for the editor framework: the scene (its layers of shapes), its file and the property-changed event.
using System;
using System.Collections.Generic;
using CSharpFramework.Math;
using CSharpFramework.Scene;
using CSharpFramework.Serialization;
using CSharpFramework.Shapes;

namespace CSharpFramework
{
  public delegate void PropertyChangedEventHandler(object sender, PropertyChangedArgs e);

  /// <summary>A property of an object in the scene was changed (through the property grid or undo/redo).</summary>
  public class PropertyChangedArgs : EventArgs
  {
    public PropertyChangedArgs(object component, string propertyName)
    {
      _component = component;
      _propertyName = propertyName;
    }

    public object _component;
    public string _propertyName;
  }

  public partial class IScene
  {
    /// <summary>Raised for every property change of an object in the scene.</summary>
    public static event PropertyChangedEventHandler PropertyChanged;

    public static void SendPropertyChangedEvent(PropertyChangedArgs e)
    {
      PropertyChanged?.Invoke(null, e);
    }

    public IScene() : this(new List<Layer> { new Layer("Default") })
    {
    }

    IScene(List<Layer> layers)
    {
      Layers = layers;
      ActiveLayer = layers[0];
    }

    public List<Layer> Layers { get; private set; }

    /// <summary>The layer that new shapes enter.</summary>
    public Layer ActiveLayer { get; set; }

    /// <summary>Where new shapes are placed.</summary>
    public Vector3F CurrentShapeSpawnPosition { get; set; }

    /// <summary>The file the scene was loaded from or saved to; null for a new scene.</summary>
    public string FileName { get; private set; }

    /// <summary>All shapes of all layers, parents before their children.</summary>
    public IEnumerable<ShapeBase> AllShapes
    {
      get
      {
        foreach (Layer layer in Layers)
          foreach (ShapeBase shape in layer.Root.ChildCollection)
            foreach (ShapeBase s in shape.ThisAndDescendants)
              yield return s;
      }
    }

    public void Save(string fileName)
    {
      SerializationHelper.SaveObject(fileName, Layers.ToArray());
      FileName = fileName;
      foreach (Layer layer in Layers)
        layer.Modified = false;
    }

    /// <summary>
    /// Loads a saved scene and creates its engine instances; links are made again, so each shape
    /// hears OnLink for the links it was saved with.
    /// </summary>
    public static IScene Load(string fileName)
    {
      IScene scene = new IScene(new List<Layer>((Layer[])SerializationHelper.LoadObject(fileName)));
      scene.FileName = fileName;
      foreach (ShapeBase shape in scene.AllShapes)
        shape.OnDeserialization();
      foreach (ShapeBase shape in scene.AllShapes)
        shape.CreateEngineInstance(false);
      foreach (ShapeBase shape in scene.AllShapes)
        shape.OnAddedToScene();
      foreach (ShapeBase shape in scene.AllShapes)
        foreach (LinkSource src in shape.LinkSources)
          foreach (LinkTarget target in src.Links)
            ShapeLink.NotifyLink(src, target, true);
      return scene;
    }

    /// <summary>Removes the engine instances of all shapes.</summary>
    public void Close()
    {
      foreach (ShapeBase shape in AllShapes)
        shape.OnRemoveFromScene();
      foreach (Layer layer in Layers)
        foreach (ShapeBase shape in layer.Root.ChildCollection)
          shape.RemoveEngineInstance(true);
    }
  }
}
