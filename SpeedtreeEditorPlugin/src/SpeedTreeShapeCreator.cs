using System.IO;
using Microsoft.Win32;
using System.Drawing;
using System.Xml.XPath;
using CSharpFramework;
using CSharpFramework.Shapes;
using CSharpFramework.Math;
using CSharpFramework.Dialogs;
using CSharpFramework.Scene;
using CSharpFramework.Serialization;
using CSharpFramework.Serialization.Vegetation;
using CSharpFramework.Actions;

namespace SpeedtreeEditorPlugin
{
  /// <summary>
  /// Speedtree shape creator - single instance for an editor plugin
  /// </summary>
  class SpeedTreeShapeCreator : IShapeCreatorPlugin
  {
    public SpeedTreeShapeCreator()
    {
      IconIndex = EditorManager.GUI.ShapeTreeImages.AddBitmap(Path.Combine(EditorManager.AppDataDir, @"bitmaps\Shapes\Speedtree.bmp"),Color.Magenta);
    }
    public override string GetPluginName()
    {
      return "Tree";
    }
    /// <summary>
    /// Set category string that defines in which category the shape creator is going to be placed
    /// </summary>
    /// <returns></returns>
    public override string GetPluginCategory()
    {
      return "SpeedTree";
    }
    public override string GetPluginDescription()
    {
      return "Adds a single tree instance to the scene. The tree can reference a tree model file that has " +
        "been generated with IDV's dedicated SpeedtreeCAD(TM) editor.";
    }
 
    public override ShapeBase CreateShapeInstance()
    {
      // New trees spawn at the scene's current spawn position.
      SpeedTreeShape shape = new SpeedTreeShape("Speedtree");
      shape.Position = EditorManager.Scene.CurrentShapeSpawnPosition;
      return shape;
    }
  }
}
