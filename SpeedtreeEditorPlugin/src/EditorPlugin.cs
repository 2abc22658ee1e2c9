/*
 * Plugs the tree shapes into the editor. Init names the native engine plugin, starts the managed
 * module and adds two shape creators to the editor list. Deinit removes them and then shuts the
 * managed module down.
 */
using CSharpFramework;

namespace SpeedtreeEditorPlugin
{
  public class EditorPlugin : IEditorPluginModule
  {
    // only assign metadata here - don't do any other stuff. Constructor order is not well-defined.
    public EditorPlugin()
    {
      _version = 0;
      _name = "SpeedtreeEditorPlugin";
    }

    public static EditorPluginInfo EDITOR_PLUGIN_INFO = new EditorPluginInfo();

    /// <summary>
    /// Holds the creators added in InitPluginModule, so DeInitPluginModule can remove the very same
    /// objects.
    /// </summary>
    IShapeCreatorPlugin[] creators;

    public override bool InitPluginModule()
    {
      EDITOR_PLUGIN_INFO.NativePluginNames = new string[] { "SpeedtreeEnginePlugin" };
      SpeedtreeManaged.ManagedModule.InitManagedModule();

      creators = new IShapeCreatorPlugin[] {
        new SpeedTreeShapeCreator(),
        new SpeedTreeWindOfsShapeCreator(),
      };
      foreach (IShapeCreatorPlugin c in creators)
        EditorManager.ShapeCreatorPlugins.Add(c);
      return true;
    }

    public override bool DeInitPluginModule()
    {
      foreach (IShapeCreatorPlugin c in creators)
        EditorManager.ShapeCreatorPlugins.Remove(c);
      SpeedtreeManaged.ManagedModule.DeInitManagedModule();
      return true;
    }
  }
}
