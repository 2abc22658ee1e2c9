// Stand-in for the editor program: loads plug-in assemblies and runs their IEditorPluginModule classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using CSharpFramework;

namespace EditorHost
{
  public class PluginLoader
  {
    readonly List<IEditorPluginModule> _modules = new List<IEditorPluginModule>();

    public IList<IEditorPluginModule> Modules
    {
      get { return _modules; }
    }

    /// <summary>
    /// Loads the assembly (its references from its own folder), creates each plug-in module in it
    /// and calls InitPluginModule.
    /// </summary>
    public void Load(string assemblyFile)
    {
      // the engine's native libraries that the plug-ins' DllImport declarations name
      NativeLibraryStandIn.Register();
      Assembly assembly = Assembly.LoadFrom(Path.GetFullPath(assemblyFile));
      foreach (Type type in assembly.GetTypes())
      {
        if (type.IsAbstract || !typeof(IEditorPluginModule).IsAssignableFrom(type))
          continue;
        IEditorPluginModule module = (IEditorPluginModule)Activator.CreateInstance(type);
        if (!module.InitPluginModule())
          throw new InvalidOperationException("Plug-in " + module.Name + " failed to initialize.");
        _modules.Add(module);
      }
    }

    /// <summary>Calls DeInitPluginModule of every loaded module, the last loaded first.</summary>
    public void UnloadAll()
    {
      for (int i = _modules.Count - 1; i >= 0; i--)
        _modules[i].DeInitPluginModule();
      _modules.Clear();
    }
  }
}
