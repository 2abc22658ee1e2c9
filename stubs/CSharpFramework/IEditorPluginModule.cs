// Stand-in for the editor framework: the base of an editor plug-in and its information.
namespace CSharpFramework
{
  /// <summary>
  /// An editor plug-in: the editor creates it and calls InitPluginModule once loaded,
  /// DeInitPluginModule on close.
  /// </summary>
  public abstract class IEditorPluginModule
  {
    protected string _name;
    protected int _version;

    public string Name
    {
      get { return _name; }
    }

    public int Version
    {
      get { return _version; }
    }

    public abstract bool InitPluginModule();

    public abstract bool DeInitPluginModule();
  }

  /// <summary>
  /// What a plug-in's shapes report about the plug-in, e.g. the engine plug-ins they need.
  /// </summary>
  public class EditorPluginInfo
  {
    public string[] NativePluginNames { get; set; } = new string[0];
  }
}
