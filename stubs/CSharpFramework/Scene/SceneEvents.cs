// Stand-in for the editor framework: the scene events shapes subscribe to (scene reset, engine instances recreated) and the editor's selection.
using System;
using CSharpFramework.Shapes;

namespace CSharpFramework
{
  public class SceneEventArgs : EventArgs
  {
    public enum Action
    {
      BeforeReset,
      AfterReset,
      /// <summary>The engine's resources were restored from a snapshot.</summary>
      ResourceSnapShotRestored
    }

    public SceneEventArgs(Action action)
    {
      this.action = action;
    }

    public Action action;
  }

  public delegate void SceneEventHandler(object sender, SceneEventArgs e);

  public class EngineInstancesChangedArgs : EventArgs
  {
    public enum Action
    {
      /// <summary>The engine instances of all shapes are about to be removed.</summary>
      BeforeReset,
      /// <summary>The engine instances of all shapes were created again.</summary>
      AfterReset
    }

    public EngineInstancesChangedArgs(Action action)
    {
      this.action = action;
    }

    public Action action;
  }

  public delegate void EngineInstancesChangedEventHandler(object sender, EngineInstancesChangedArgs e);

  public partial class IScene
  {
    /// <summary>Raised around the re-creation of all engine instances.</summary>
    public static event EngineInstancesChangedEventHandler EngineInstancesChanged;

    /// <summary>Removes and creates again the engine instances of all shapes, telling the subscribers before and after.</summary>
    public void ResetEngineInstances()
    {
      EngineInstancesChanged?.Invoke(this, new EngineInstancesChangedArgs(EngineInstancesChangedArgs.Action.BeforeReset));
      foreach (Scene.Layer layer in Layers)
        foreach (ShapeBase shape in layer.Root.ChildCollection)
        {
          shape.RemoveEngineInstance(true);
          shape.CreateEngineInstance(true);
        }
      EngineInstancesChanged?.Invoke(this, new EngineInstancesChangedArgs(EngineInstancesChangedArgs.Action.AfterReset));
    }
  }

  public static partial class EditorManager
  {
    /// <summary>Raised around a reset of the scene (e.g. after the engine reloaded it).</summary>
    public static event SceneEventHandler SceneEvent;

    public static void SendSceneEvent(SceneEventArgs e)
    {
      SceneEvent?.Invoke(null, e);
    }

    static ShapeCollection s_selectedShapes;

    /// <summary>The selected shapes: the active view's selection, with the shapes the host selected beside it.</summary>
    public static ShapeCollection SelectedShapes
    {
      get
      {
        ShapeCollection shapes = new ShapeCollection();
        ShapeBase selected = ActiveView != null ? ActiveView.SelectedShape : null;
        if (selected != null && s_selectedShapes != null && s_selectedShapes.Contains(selected))
          shapes.AddRange(s_selectedShapes);
        else if (selected != null)
          shapes.Add(selected);
        return shapes;
      }
      set { s_selectedShapes = value; }
    }
  }
}
