// Stand-in for the editor program: the asset and profile managers it creates at start, and its Assets menu of the asset screens (browser and collection panels, asset dialog, manifest and profile settings).
using System;
using System.Windows.Forms;
using AssetManagementManaged;
using AssetManagerManaged;
using CSharpFramework;
using CSharpFramework.AssetManagement;

namespace EditorHost
{
  public partial class MainForm
  {
    AssetBrowserPanel _assetBrowserPanel;
    CollectionPanel _collectionPanel;

    /// <summary>
    /// Creates the editor's profile and asset managers, then opens the project: its folder is the
    /// project's root asset library.
    /// </summary>
    public static void StartAssetManagement()
    {
      EditorManager.ProfileManager = new ProfileManager();
      EditorManager.AssetManager = new AssetManagementManaged.AssetManager();
      EditorManager.AddDataDirectory(EditorManager.Project.ProjectDir, "Project", true, false);
      IProject.OnNewProjectLoaded();
    }

    public static void StopAssetManagement()
    {
      IProject.OnProjectClosing();
      EditorManager.AssetManager.Dispose();
      EditorManager.ProfileManager.Dispose();
    }

    ToolStripMenuItem CreateAssetsMenu()
    {
      ToolStripMenuItem assetsMenu = new ToolStripMenuItem("&Assets");
      assetsMenu.DropDownItems.Add("Asset &Browser", null, (s, e) => ShowAssetBrowserPanel());
      assetsMenu.DropDownItems.Add("&Collection Panel", null, (s, e) => ShowCollectionPanel());
      assetsMenu.DropDownItems.Add("&Open Asset...", null, (s, e) => OpenAsset());
      assetsMenu.DropDownItems.Add("&Manifest Settings...", null, (s, e) => ShowAssetDialog(new ManifestSettingsDlg()));
      assetsMenu.DropDownItems.Add("Asset &Profiles...", null, (s, e) => ShowAssetDialog(new ProfileSettingsDlg(true)));
      return assetsMenu;
    }

    void ShowAssetBrowserPanel()
    {
      if (_assetBrowserPanel == null || _assetBrowserPanel.IsDisposed)
        _assetBrowserPanel = new AssetBrowserPanel(EditorManager.ApplicationLayout.DockingArea);
      _assetBrowserPanel.ShowDockable();
    }

    void ShowCollectionPanel()
    {
      if (_collectionPanel == null || _collectionPanel.IsDisposed)
        _collectionPanel = new CollectionPanel(EditorManager.ApplicationLayout.DockingArea);
      _collectionPanel.ShowDockable();
    }

    /// <summary>Picks an asset in the asset dialog and shows it in the asset browser.</summary>
    void OpenAsset()
    {
      using (IOpenAssetDlg dlg = EditorManager.AssetManager.GetOpenAssetDialog("Open Asset", "Pick an asset of the project.", "", new string[0], false))
      {
        if (dlg.ShowDialog(this) == DialogResult.OK)
          EditorManager.AssetManager.ShowAssetInBrowser(dlg.SelectedAsset);
      }
    }

    void ShowAssetDialog(Form dlg)
    {
      using (dlg)
        dlg.ShowDialog(this);
    }
  }
}
