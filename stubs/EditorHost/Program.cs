// Stand-in for the editor program: the entry point. Usage: EditorHost.exe [--appdata DIR] PLUGIN.dll...
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CSharpFramework;

namespace EditorHost
{
  static class Program
  {
    [STAThread]
    static int Main(string[] args)
    {
      List<string> plugins = new List<string>();
      for (int i = 0; i < args.Length; i++)
      {
        if (args[i] == "--appdata" && i + 1 < args.Length)
          EditorManager.AppDataDir = args[++i];
        else
          plugins.Add(args[i]);
      }

      Application.EnableVisualStyles();
      // the editor's engine manager; the main window's view renders through it
      EditorManager.EngineManager = new ManagedFramework.VisionEngineManager();
      EditorManager.RendererNodeManager = new ManagedFramework.VisionRendererNodeManager();
      // the editor's asset and profile managers, and the project they follow
      MainForm.StartAssetManagement();
      PluginLoader loader = new PluginLoader();
      foreach (string plugin in plugins)
        loader.Load(plugin);
      using (MainForm form = new MainForm())
        Application.Run(form);
      loader.UnloadAll();
      MainForm.StopAssetManagement();
      return 0;
    }
  }
}
