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
  /// Speedtree wind offset shape creator - single instance for an editor plugin
  /// </summary>
  class SpeedTreeWindOfsShapeCreator : IShapeCreatorPlugin
  {
    public SpeedTreeWindOfsShapeCreator()
    {
      // set icon index of plugin
      IconIndex = EditorManager.GUI.ShapeTreeImages.AddBitmap(Path.Combine(EditorManager.AppDataDir, @"bitmaps\Shapes\SpeedtreeWind.bmp"),Color.Magenta);
    }
    public override string GetPluginName()
    {
      // The name is shown in the editor as it is spelled here.
      return "WindOffsetGenererator";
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
      return "Adds a wind generator shape to the scene that calculates a wind offset value for " +
        "a group of Speedtree instances via its relevant operations. " +
        "This is just helper shape that does not get exported.";
    }
 
    public override ShapeBase CreateShapeInstance()
    {
      // New shapes spawn at the scene's current spawn position.
      SpeedTreeWindOfsShape shape = new SpeedTreeWindOfsShape("SpeedtreeWindOfs");
      shape.Position = EditorManager.Scene.CurrentShapeSpawnPosition;
      return shape;
    }
  }
}
