// Stand-in for the editor framework: EditorManager's asset and profile managers, the data directories and the settings-changed event.
using System;
using CSharpFramework.AssetManagement;

namespace CSharpFramework
{
  public delegate void DataDirectoryEventHandler(object sender, DataDirectoryArgs e);

  public delegate void EditorSettingsChangedEventHandler(object sender, EditorSettingsChangedArgs e);

  /// <summary>A data directory (asset library) of the project.</summary>
  public class DataDirectoryArgs : EventArgs
  {
    public DataDirectoryArgs(string dataDirectory, string dataLibraryName, bool isProjectRoot, bool isStatic)
    {
      DataDirectory = dataDirectory;
      DataLibraryName = dataLibraryName;
      IsProjectRoot = isProjectRoot;
      IsStatic = isStatic;
    }

    public string DataDirectory { get; private set; }
    public string DataLibraryName { get; private set; }
    public bool IsProjectRoot { get; private set; }
    public bool IsStatic { get; private set; }
  }

  public class EditorSettingsChangedArgs : EventArgs
  {
    public EditorSettingsChangedArgs(EditorSettings newSettings)
    {
      NewSettings = newSettings;
    }

    public EditorSettings NewSettings { get; private set; }
  }

  public partial class EditorSettings
  {
    /// <summary>Whether transformed assets are added to revision control.</summary>
    public bool AddTransformedToRCS { get; set; }

    /// <summary>Whether asset thumbnails are added to revision control.</summary>
    public bool AddThumbnailsToRCS { get; set; }
  }

  public static partial class EditorManager
  {
    /// <summary>The asset manager the editor program created.</summary>
    public static IAssetManager AssetManager { get; set; }

    /// <summary>The profile manager the editor program created.</summary>
    public static IProfileManager ProfileManager { get; set; }

    public static event DataDirectoryEventHandler DataDirectoryAdded;
    public static event DataDirectoryEventHandler DataDirectoryRemoved;
    public static event EditorSettingsChangedEventHandler EditorSettingsChanged;

    /// <summary>Tells the editor's listeners of a new data directory of the project.</summary>
    public static void AddDataDirectory(string dataDirectory, string dataLibraryName, bool isProjectRoot, bool isStatic)
    {
      DataDirectoryAdded?.Invoke(null, new DataDirectoryArgs(dataDirectory, dataLibraryName, isProjectRoot, isStatic));
    }

    /// <summary>Copies the changed settings into Settings and tells the listeners.</summary>
    public static void ApplySettings(EditorSettings newSettings)
    {
      Settings.AddTransformedToRCS = newSettings.AddTransformedToRCS;
      Settings.AddThumbnailsToRCS = newSettings.AddThumbnailsToRCS;
      EditorSettingsChanged?.Invoke(null, new EditorSettingsChangedArgs(newSettings));
    }
  }
}
