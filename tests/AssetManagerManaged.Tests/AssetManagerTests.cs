/*
 * Exercises the managed asset manager and profile manager against a throwaway project folder
 * holding one empty texture and three profile files. SetUp builds the folder, registers the
 * fixture as a global log writer and creates both managers. TearDown closes the project, disposes
 * the managers and any forms a test left open, and deletes the folder. Tests that need a project
 * call OpenProject, which adds the folder as a data directory; the profile tests show that this
 * load makes the profile manager read the profile files. IProject.OnProjectClosing is expected to
 * empty the profile list again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AssetManagementManaged;
using AssetManagerManaged;
using CSharpFramework;
using CSharpFramework.AssetManagement;
using CSharpFramework.Docking;
using ManagedBase.LogManaged;
using NUnit.Framework;

namespace AssetManagerManaged.Tests
{
  /// <summary>The asset system as the editor starts it: the asset manager, the profile manager and a project folder.</summary>
  [TestFixture]
  public unsafe class AssetManagerTests : GlobalLogWriterInterface
  {
    /// <summary>
    /// A new folder for each test, named with a GUID under the temp path, so runs never share
    /// files; TearDown deletes it recursively.
    /// </summary>
    string _projectDir;
    AssetManagementManaged.AssetManager _assetManager;
    ProfileManager _profileManager;
    /// <summary>
    /// Each logged message's type and text, in order; WriteToLog drops the indentation and tag.
    /// Tests assert that this list is empty or holds exactly one entry, so any message logged
    /// during a test counts against it.
    /// </summary>
    readonly List<KeyValuePair<LogMsgType, string>> _log = new List<KeyValuePair<LogMsgType, string>>();

    public void WriteToLog(LogMsgType MsgType, string sText, int iIndentation, string sTag)
    {
      _log.Add(new KeyValuePair<LogMsgType, string>(MsgType, sText));
    }

    [SetUp]
    public void SetUp()
    {
      _projectDir = Path.Combine(Path.GetTempPath(), "AssetManagerTests_" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(Path.Combine(_projectDir, "Textures"));
      // The file is empty because only its presence under Textures matters to the browsing and
      // picking tests.
      File.WriteAllText(Path.Combine(_projectDir, "Textures", "stone.dds"), "");
      // Each profile file holds one platform name. ProfilesComeBackWhenTheProjectLoads expects the
      // file name without its extension as the profile name, and expects Broken, whose platform is
      // unknown, to be left out.
      File.WriteAllText(Path.Combine(_projectDir, "PC.profile"), "DX11\n");
      File.WriteAllText(Path.Combine(_projectDir, "Mobile.profile"), "ANDROID\n");
      File.WriteAllText(Path.Combine(_projectDir, "Broken.profile"), "NO_SUCH_PLATFORM\n");
      // Registered before the managers are created, so messages logged during their construction
      // are captured as well.
      GlobalLog.RegisterLogWriter(this);
      _profileManager = new ProfileManager();
      _assetManager = new AssetManagementManaged.AssetManager();
    }

    [TearDown]
    public void TearDown()
    {
      // Called on every run, whether or not the test opened a project or already closed it, and
      // while both managers are still alive.
      IProject.OnProjectClosing();
      _assetManager.Dispose();
      _profileManager.Dispose();
      GlobalLog.DeregisterLogWriter(this);
      // ToArray copies the open forms first, because disposing a form removes it from
      // Application.OpenForms and would change the collection during enumeration.
      foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
        form.Dispose();
      Directory.Delete(_projectDir, true);
    }

    void OpenProject()
    {
      EditorManager.AddDataDirectory(_projectDir, "Project", true, false);
    }

    /// <summary>
    /// Asset paths in these tests are relative to the data directory, so this gives "Textures"
    /// joined with "stone.dds".
    /// </summary>
    static string Stone
    {
      get { return Path.Combine("Textures", "stone.dds"); }
    }

    [Test]
    public void StartReadsTheRcsSettingsAndFollowsTheirChanges()
    {
      // The manager from SetUp is replaced after the setting changes, because the test checks that
      // construction reads AddTransformedToRCS into the native asset manager.
      _assetManager.Dispose();
      EditorManager.Settings.AddTransformedToRCS = true;
      _assetManager = new AssetManagementManaged.AssetManager();
      Assert.That(Module1.allatorAssetManager_GetInstance()->m_bAddToRCS, Is.True);
      Assert.That(Module1.allatorAssetTagManager_GetInstance() != null, Is.True);

      // Applying new settings must update the native flags on the existing manager without
      // creating a new one.
      EditorManager.ApplySettings(new EditorSettings() { AddTransformedToRCS = false, AddThumbnailsToRCS = true });
      Assert.That(Module1.allatorAssetManager_GetInstance()->m_bAddToRCS, Is.False);
      Assert.That(Module1.allatorAssetManager_GetInstance()->m_bAddThumbnailsToRCS, Is.True);
    }

    [Test]
    public void AddDataDirectoryLoadsALibraryAndLogsAMissingOneUnlessSilent()
    {
      Assert.That(_assetManager.AddDataDirectory(_projectDir, "Base", true, false, false), Is.True);
      string missing = Path.Combine(_projectDir, "missing");
      // With the third argument true, a missing directory returns false and logs nothing. With it
      // false, as in the next call, exactly one Error is logged and its text contains the
      // directory's name.
      Assert.That(_assetManager.AddDataDirectory(missing, "Silent", true, false, false), Is.False);
      Assert.That(_log, Is.Empty);
      Assert.That(_assetManager.AddDataDirectory(missing, "Loud", false, false, false), Is.False);
      Assert.That(_log.Single().Key, Is.EqualTo(LogMsgType.Error));
      StringAssert.Contains("Loud", _log.Single().Value);
    }

    [Test]
    public void SwitchesAndProjectEvents()
    {
      List<IAssetManager.TransformStatusChangedEvent> statuses = new List<IAssetManager.TransformStatusChangedEvent>();
      _assetManager.TransformStatusChanged += (s, e) => statuses.Add(e);
      // Turning automatic transform on must raise exactly one TransformStatusChanged event, with
      // Transforming true.
      _assetManager.AutomaticAssetTransform = true;
      _assetManager.BackgroundProcessing = true;
      Assert.That(_assetManager.AutomaticAssetTransform, Is.True);
      Assert.That(statuses.Single().Transforming, Is.True);

      // Assigning a new scene is expected to switch background processing off and to raise a
      // status event with Transforming false.
      EditorManager.Scene = new IScene();
      Assert.That(_assetManager.BackgroundProcessing, Is.False);
      Assert.That(statuses.Last().Transforming, Is.False);

      OpenProject();
      IProject.OnProjectClosing();
      // Once the project closes, no profiles remain and the texture can no longer be shown in the
      // browser.
      Assert.That(_profileManager.GetProfiles(), Is.Empty);
      Assert.That(_assetManager.ShowAssetInBrowser(Stone), Is.False);
    }

    [Test]
    public void ProfilesComeBackWhenTheProjectLoads()
    {
      bool loaded = false;
      _profileManager.ProfilesLoadedEvent += (s, e) => loaded = true;
      OpenProject();
      Assert.That(loaded, Is.True);
      // Two profiles are expected because Broken is dropped; EquivalentTo ignores their order.
      Assert.That(_profileManager.GetProfiles().Select(p => p.ProfileName), Is.EquivalentTo(new[] { "Mobile", "PC" }));
      Assert.That(_profileManager.GetProfileByName("PC").Platform, Is.EqualTo(TargetDevice_e.TARGETDEVICE_DX11));
      Assert.That(_profileManager.GetProfileByName("Broken"), Is.Null);
      Assert.That(_profileManager.IsTargetPlatformSupported(TargetDevice_e.TARGETDEVICE_ANDROID), Is.True);
      Assert.That(_profileManager.IsTargetPlatformSupported(TargetDevice_e.TARGETDEVICE_PS3), Is.False);
    }

    [Test]
    public void ProfileListIsACopyAndUnloadingClearsIt()
    {
      OpenProject();
      List<IProfileManager.Profile> profiles = _profileManager.GetProfiles();
      // The caller clears only its own copy of the list, so the next call still returns both
      // profiles.
      profiles.Clear();
      Assert.That(_profileManager.GetProfiles().Count, Is.EqualTo(2));
      Assert.Throws<ArgumentNullException>(() => _profileManager.GetProfileByName(null));

      bool unloaded = false;
      _profileManager.ProfilesUnloadedEvent += (s, e) => unloaded = true;
      IProject.OnProjectClosing();
      Assert.That(unloaded, Is.True);
      Assert.That(_profileManager.GetProfileByName("PC"), Is.Null);
      Assert.That(_profileManager.IsTargetPlatformSupported(TargetDevice_e.TARGETDEVICE_DX11), Is.False);
    }

    [Test]
    public void APickedAssetComesBackToTheAssetDialog()
    {
      OpenProject();
      // The last argument false is expected to show up as MultiSelection being false; "Texture" is
      // the only type in the filter.
      using (IOpenAssetDlg dlg = _assetManager.GetOpenAssetDialog("Open", "Pick one", "", new string[] { "Texture" }, false))
      {
        AssetBrowserDlg form = (AssetBrowserDlg)dlg;
        form.Show();
        Assert.That(form.MultiSelection, Is.False);
        // Module1.PickAssets selects the asset in the native browser the way a user would; in
        // single selection the dialog is then expected to close with OK.
        Module1.PickAssets(form.m_pAssetBrowser, new[] { Stone });
        Assert.That(dlg.SelectedAsset, Is.EqualTo(Stone));
        Assert.That(dlg.SelectedAssets, Is.EqualTo(new[] { Stone }));
        Assert.That(form.DialogResult, Is.EqualTo(DialogResult.OK));
      }
    }

    [Test]
    public void TheBrowserPanelShowsAnAssetItLists()
    {
      OpenProject();
      // Showing the asset fails while no browser panel exists, even though the project contains
      // it.
      Assert.That(_assetManager.ShowAssetInBrowser(Stone), Is.False);
      using (Form main = new Form())
      {
        DockingContainer docking = new DockingContainer() { Dock = DockStyle.Fill };
        main.Controls.Add(docking);
        main.Show();
        AssetBrowserPanel panel = new AssetBrowserPanel(docking);
        panel.ShowDockable();
        CollectionPanel collections = new CollectionPanel(docking);
        collections.ShowDockable();
        // The collection panel lists the data directory by the name OpenProject gave it.
        Assert.That(collections.Controls.OfType<ListBox>().Single().Items, Is.EqualTo(new[] { "Project" }));
        Assert.That(_assetManager.ShowAssetInBrowser(Stone), Is.True);
        Assert.That(_assetManager.ShowAssetInBrowser("nothing.dds"), Is.False);
        panel.Dispose();
        collections.Dispose();
        // After both panels are disposed, showing the asset fails again, so a live panel is
        // required.
        Assert.That(_assetManager.ShowAssetInBrowser(Stone), Is.False);
      }
    }

    [Test]
    public void TheManifestPageClosesTheDialogOnlyWithAcceptAsOK()
    {
      // Only result 1 must close the dialog with OK; 0 and 2 both give Cancel.
      foreach (int result in new[] { 1, 0, 2 })
      {
        using (ManifestSettingsDlg dlg = new ManifestSettingsDlg())
        {
          dlg.Show();
          Module1.RequestClose(dlg.m_pManifestSettingsDlg, result);
          Assert.That(dlg.DialogResult, Is.EqualTo(result == 1 ? DialogResult.OK : DialogResult.Cancel));
        }
      }
    }

    [Test]
    public void TheManifestCloseRequestIgnoresOtherCallbacks()
    {
      using (ManifestSettingsDlg dlg = new ManifestSettingsDlg())
      {
        dlg.Show();
        hkvCallback* pOther = (hkvCallback*)Marshal.AllocHGlobal(sizeof(hkvCallback));
        *pOther = new hkvCallback();
        ManifestSettingsDlgCallbackHandler* pHandler = ManifestSettingsDlgCallbackHandler.Create(dlg, pOther);
        hkvRequestDialogCloseData data = new hkvRequestDialogCloseData() { m_iResult = 1 };
        hkvCallback.TriggerCallbacks(pOther, (hkvCallbackData*)&data);
        Assert.That(dlg.DialogResult, Is.EqualTo(DialogResult.None));
        ManifestSettingsDlgCallbackHandler.Destroy(pHandler, pOther);
        Marshal.FreeHGlobal((IntPtr)pOther);
      }
    }

    [Test]
    public void TheProfileSettingsDialogOpensAndClosesItsNativePageOnce()
    {
      OpenProject();
      // Passing false is expected to make the dialog not modifiable. Disposing it after Show must
      // not throw.
      ProfileSettingsDlg dlg = new ProfileSettingsDlg(false);
      dlg.Show();
      Assert.That(dlg.Modifiable, Is.False);
      Assert.DoesNotThrow(() => dlg.Dispose());
    }
  }
}
