// Stand-in for the native engine: the asset library's calls that AssetManagerManaged's Module1 makes (asset manager, libraries, profiles, tags) and its widgets (asset browser, collection panel, manifest and profile settings pages) as plain WinForms lists.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CSharpFramework;

internal unsafe partial class Module1
{
    static allatorAssetManager* s_pAssetManager;
    static allatorAssetTagManager* s_pAssetTagManager;
    static allatorProfileManager* s_pProfileManager;
    /// <summary>The loaded asset libraries: name and directory.</summary>
    static readonly List<KeyValuePair<string, string>> s_libraries = new List<KeyValuePair<string, string>>();
    /// <summary>The containers not yet destroyed.</summary>
    static readonly HashSet<IntPtr> s_liveContainers = new HashSet<IntPtr>();

    internal static partial sbyte* GetCString(hkStringPtr* stringPtr)
    {
        return stringPtr->m_pString;
    }

    internal static partial hkvUiService.HelpSystemQuery GetHelpSystemQuery(HelpSystemQueryEnum* query)
    {
        return (hkvUiService.HelpSystemQuery)query->m_value;
    }

    #region Asset manager, manifest, tags

    internal static allatorAssetManager* allatorAssetManager_GetInstance()
    {
        if (s_pAssetManager == null)
            s_pAssetManager = EngineStandIn.New<allatorAssetManager>();
        return s_pAssetManager;
    }

    internal static void allatorManifest_Init()
    {
    }

    internal static void allatorManifest_Clear()
    {
    }

    internal static void allatorLibrarySynchronisation_Init()
    {
    }

    internal static void allatorProgressInformation_Init()
    {
    }

    internal static void allatorIAssetComputation_Init()
    {
    }

    internal static void allatorAssetManager_SetAddToRCS(allatorAssetManager* pAssetManager, bool bAdd)
    {
        pAssetManager->m_bAddToRCS = bAdd;
    }

    internal static void allatorAssetManager_SetAddThumbnailsToRCS(allatorAssetManager* pAssetManager, bool bAdd)
    {
        pAssetManager->m_bAddThumbnailsToRCS = bAdd;
    }

    internal static void allatorAssetManager_SetAutomaticAssetTransform(allatorAssetManager* pAssetManager, bool bAutomatic)
    {
        pAssetManager->m_bAutomaticAssetTransform = bAutomatic;
    }

    internal static bool allatorAssetManager_GetAutomaticAssetTransform(allatorAssetManager* pAssetManager)
    {
        return pAssetManager->m_bAutomaticAssetTransform;
    }

    /// <summary>Switching background processing on or off changes the transform status, which the callback reports.</summary>
    internal static void allatorAssetManager_SetBackgroundProcessing(allatorAssetManager* pAssetManager, bool bProcessing)
    {
        bool bChanged = pAssetManager->m_bBackgroundProcessing != bProcessing;
        pAssetManager->m_bBackgroundProcessing = bProcessing;
        pAssetManager->m_TransformStatus.m_bTransforming = bProcessing;
        if (bChanged)
        {
            hkvCallbackData data = new hkvCallbackData();
            hkvCallback.TriggerCallbacks(&pAssetManager->m_OnTransformStatusChanged, &data);
        }
    }

    internal static bool allatorAssetManager_GetBackgroundProcessing(allatorAssetManager* pAssetManager)
    {
        return pAssetManager->m_bBackgroundProcessing;
    }

    internal static void allatorAssetManager_UpdateLibraryUnreferencedStatus(allatorAssetManager* pAssetManager)
    {
    }

    /// <summary>Unloads the asset libraries and with them the project's profiles.</summary>
    internal static void allatorAssetManager_Clear(allatorAssetManager* pAssetManager)
    {
        s_libraries.Clear();
        pAssetManager->m_TransformStatus.m_iTotal = 0;
        UnloadProfiles();
    }

    internal static void allatorAssetTagManager_Initialize()
    {
        if (s_pAssetTagManager == null)
            s_pAssetTagManager = EngineStandIn.New<allatorAssetTagManager>();
    }

    internal static allatorAssetTagManager* allatorAssetTagManager_GetInstance()
    {
        return s_pAssetTagManager;
    }

    internal static void allatorAssetTagManager_Clear(allatorAssetTagManager* pAssetTagManager)
    {
        pAssetTagManager->m_iTagCount = 0;
    }

    /// <summary>
    /// Loads the directory as an asset library. A failure that is not silent is reported as an
    /// engine error. The project's root brings its profiles: each file NAME.profile in it is a
    /// profile, its first line the platform (DX9, DX11, XBOX360, PS3, PSP2, WIIU, IOS, ANDROID).
    /// </summary>
    internal static allatorAssetLibraryLoadResult AddAssetLibrary(allatorAssetManager* pAssetManager, string directory, string libraryName, bool silent, bool isProjectRoot, bool isStatic)
    {
        allatorAssetLibraryLoadResult result = allatorAssetLibraryLoadResult.ASSET_LIB_SUCCESS;
        if (!Directory.Exists(directory))
            result = allatorAssetLibraryLoadResult.ASSET_LIB_DIRECTORY_NOT_FOUND;
        else if (s_libraries.Any(l => l.Key == libraryName))
            result = allatorAssetLibraryLoadResult.ASSET_LIB_ALREADY_LOADED;
        if (result != allatorAssetLibraryLoadResult.ASSET_LIB_SUCCESS)
        {
            if (!silent)
                SendEngineMessage(pAssetManager, 0, "Asset library '" + libraryName + "' could not be loaded from '" + directory + "': " + result);
            return result;
        }
        s_libraries.Add(new KeyValuePair<string, string>(libraryName, directory));
        pAssetManager->m_TransformStatus.m_iTotal = GetAssets().Length;
        if (isProjectRoot)
            LoadProfiles(directory);
        return result;
    }

    static void SendEngineMessage(allatorAssetManager* pAssetManager, int type, string text)
    {
        hkvEngineMessageData data = new hkvEngineMessageData();
        data.m_iType = type;
        data.m_sMessage.m_pString = (sbyte*)Marshal.StringToHGlobalAnsi(text);
        hkvCallback.TriggerCallbacks(&pAssetManager->m_OnEngineMessage, (hkvCallbackData*)&data);
        Marshal.FreeHGlobal((IntPtr)data.m_sMessage.m_pString);
    }

    /// <summary>The files of the loaded libraries, relative to their library, without those under hidden folders.</summary>
    static string[] GetAssets()
    {
        List<string> assets = new List<string>();
        foreach (KeyValuePair<string, string> library in s_libraries)
        {
            string root = Path.GetFullPath(library.Value).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            foreach (string file in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories))
            {
                string relative = file.Substring(root.Length);
                if (!relative.Split(Path.DirectorySeparatorChar).Any(part => part.StartsWith(".")))
                    assets.Add(relative);
            }
        }
        return assets.ToArray();
    }

    #endregion

    #region Profiles

    internal static allatorProfileManager* GetProfileManagerInstance()
    {
        if (s_pProfileManager == null)
        {
            s_pProfileManager = EngineStandIn.New<allatorProfileManager>();
            s_pProfileManager->m_iActiveProfile = -1;
        }
        return s_pProfileManager;
    }

    static void LoadProfiles(string projectDir)
    {
        UnloadProfiles();
        allatorProfileManager* pProfileManager = GetProfileManagerInstance();
        string[] files = Directory.GetFiles(projectDir, "*.profile").OrderBy(f => f, StringComparer.OrdinalIgnoreCase).ToArray();
        pProfileManager->m_pProfiles = (hkvAssetProfile*)EngineStandIn.Alloc(sizeof(hkvAssetProfile) * files.Length);
        foreach (string file in files)
        {
            TargetDevice_e platform;
            string line = File.ReadLines(file).FirstOrDefault() ?? "";
            if (!Enum.TryParse("TARGETDEVICE_" + line.Trim(), true, out platform))
                continue;
            hkvAssetProfile* pProfile = pProfileManager->m_pProfiles + pProfileManager->m_iProfileCount++;
            pProfile->m_szName = (sbyte*)Marshal.StringToHGlobalAnsi(Path.GetFileNameWithoutExtension(file));
            pProfile->m_ePlatform = (int)platform;
        }
        pProfileManager->m_iActiveProfile = pProfileManager->m_iProfileCount > 0 ? 0 : -1;
        hkvCallbackData data = new hkvCallbackData();
        hkvCallback.TriggerCallbacks(&pProfileManager->m_OnProfilesLoaded, &data);
    }

    static void UnloadProfiles()
    {
        allatorProfileManager* pProfileManager = GetProfileManagerInstance();
        if (pProfileManager->m_pProfiles == null)
            return;
        for (int i = 0; i < pProfileManager->m_iProfileCount; i++)
            Marshal.FreeHGlobal((IntPtr)pProfileManager->m_pProfiles[i].m_szName);
        pProfileManager->m_pProfiles = null;
        pProfileManager->m_iProfileCount = 0;
        pProfileManager->m_iActiveProfile = -1;
        hkvCallbackData data = new hkvCallbackData();
        hkvCallback.TriggerCallbacks(&pProfileManager->m_OnProfilesUnloaded, &data);
    }

    /// <summary>A platform is supported when one of the loaded profiles targets it.</summary>
    internal static bool allatorProfileManager_IsTargetPlatformSupported(TargetDevice_e platform)
    {
        allatorProfileManager* pProfileManager = GetProfileManagerInstance();
        for (int i = 0; i < pProfileManager->m_iProfileCount; i++)
            if (pProfileManager->m_pProfiles[i].m_ePlatform == (int)platform)
                return true;
        return false;
    }

    #endregion

    #region Widgets

    /// <summary>Places the widget into the window and keeps it in the container at the start of the native object.</summary>
    static T* CreateWidget<T>(HWND__* hParent, Control widget) where T : unmanaged
    {
        T* pObject = EngineStandIn.New<T>();
        hkvQtWindowContainer* pContainer = (hkvQtWindowContainer*)pObject;
        Control parent = Control.FromHandle((IntPtr)hParent);
        pContainer->m_hParent = hParent;
        pContainer->m_hWidget = GCHandle.ToIntPtr(GCHandle.Alloc(widget));
        s_liveContainers.Add((IntPtr)pObject);
        if (parent != null)
        {
            parent.Controls.Add(widget);
            SetWindowSize(pContainer, parent.ClientSize.Width, parent.ClientSize.Height);
        }
        return pObject;
    }

    static Control GetWidget(hkvQtWindowContainer* pContainer)
    {
        return (Control)GCHandle.FromIntPtr(pContainer->m_hWidget).Target;
    }

    internal static void SetWindowSize(hkvQtWindowContainer* pContainer, int iWidth, int iHeight)
    {
        pContainer->m_iWidth = iWidth;
        pContainer->m_iHeight = iHeight;
        GetWidget(pContainer).Size = new System.Drawing.Size(iWidth, iHeight);
    }

    internal static void allatorQtWindowContainer_resizeEvent(allatorQtWindowContainer* pContainer, int iWidth, int iHeight)
    {
        SetWindowSize(&pContainer->m_container, iWidth, iHeight);
    }

    /// <summary>Removes the widget from its window and deletes the native object with it.</summary>
    internal static void DestroyWindowContainer(hkvQtWindowContainer* pContainer)
    {
        if (!s_liveContainers.Remove((IntPtr)pContainer))
            throw new InvalidOperationException("The window container was destroyed already.");
        GCHandle handle = GCHandle.FromIntPtr(pContainer->m_hWidget);
        ((Control)handle.Target).Dispose();
        handle.Free();
        pContainer->m_hWidget = IntPtr.Zero;
    }

    /// <summary>Deletes the profile settings page (and its widget); the flag 1 frees its memory.</summary>
    internal static void DeleteProfileSettingsDlg(hkvProfileSettingsDlg* pDlg, uint flags)
    {
        DestroyWindowContainer(&pDlg->m_container);
    }

    /// <summary>The asset browser: the assets of the loaded libraries; a double click picks the selected ones.</summary>
    internal static allatorAssetBrowserDlg* CreateAssetBrowserDlg(HWND__* hParent, bool multiSelection, string selectedAsset)
    {
        ListBox list = new ListBox();
        list.SelectionMode = multiSelection ? SelectionMode.MultiExtended : SelectionMode.One;
        list.Items.AddRange(GetAssets());
        allatorAssetBrowserDlg* pDlg = CreateWidget<allatorAssetBrowserDlg>(hParent, list);
        if (selectedAsset != null)
            SelectAsset(pDlg, selectedAsset);
        list.DoubleClick += (s, e) => { if (list.SelectedItems.Count > 0) PickAssets(pDlg, list.SelectedItems.Cast<string>().ToArray()); };
        return pDlg;
    }

    internal static void allatorAssetBrowserDlg_Show(allatorAssetBrowserDlg* pDlg)
    {
        GetWidget(&pDlg->m_container.m_container).Visible = true;
    }

    internal static void allatorAssetBrowserDlg_Hide(allatorAssetBrowserDlg* pDlg)
    {
        GetWidget(&pDlg->m_container.m_container).Visible = false;
    }

    /// <summary>Selects the asset in the browser's list; false if the list does not have it.</summary>
    internal static bool SelectAsset(allatorAssetBrowserDlg* pDlg, string assetPath)
    {
        ListBox list = (ListBox)GetWidget(&pDlg->m_container.m_container);
        int index = list.Items.IndexOf(assetPath);
        if (index < 0)
            return false;
        list.ClearSelected();
        list.SelectedIndex = index;
        return true;
    }

    /// <summary>The assets are picked for good: kept as the browser's selection and reported to its handlers.</summary>
    internal static void PickAssets(allatorAssetBrowserDlg* pDlg, string[] assets)
    {
        pDlg->m_pSelectedAssets = (sbyte**)EngineStandIn.Alloc(sizeof(sbyte*) * assets.Length);
        for (int i = 0; i < assets.Length; i++)
            pDlg->m_pSelectedAssets[i] = (sbyte*)Marshal.StringToHGlobalAnsi(assets[i]);
        pDlg->m_iSelectedAssetCount = assets.Length;
        pDlg->m_bAccepted = true;
        hkvCallbackData data = new hkvCallbackData();
        hkvCallback.TriggerCallbacks(&pDlg->m_OnSelectionChanged, &data);
    }

    /// <summary>The collection panel: the loaded asset libraries.</summary>
    internal static hkvCollectionPanel* CreateCollectionPanel(HWND__* hParent)
    {
        ListBox list = new ListBox();
        list.Items.AddRange(s_libraries.Select(l => (object)l.Key).ToArray());
        return CreateWidget<hkvCollectionPanel>(hParent, list);
    }

    /// <summary>The manifest settings page: the loaded asset libraries, and OK and Cancel, which request the dialog to close.</summary>
    internal static allatorManifestSettingsDlg* CreateManifestSettingsDlg(HWND__* hParent)
    {
        ListBox list = new ListBox() { Dock = DockStyle.Fill };
        list.Items.AddRange(s_libraries.Select(l => (object)(l.Key + ": " + l.Value)).ToArray());
        Button ok = new Button() { Text = "OK", Dock = DockStyle.Right };
        Button cancel = new Button() { Text = "Cancel", Dock = DockStyle.Right };
        Panel buttons = new Panel() { Dock = DockStyle.Bottom, Height = 27 };
        buttons.Controls.Add(ok);
        buttons.Controls.Add(cancel);
        Panel page = new Panel();
        page.Controls.Add(list);
        page.Controls.Add(buttons);
        allatorManifestSettingsDlg* pDlg = CreateWidget<allatorManifestSettingsDlg>(hParent, page);
        pDlg->m_pOnRequestClose = &pDlg->m_OnRequestClose;
        ok.Click += (s, e) => RequestClose(pDlg, 1);
        cancel.Click += (s, e) => RequestClose(pDlg, 0);
        return pDlg;
    }

    internal static void RequestClose(allatorManifestSettingsDlg* pDlg, int result)
    {
        hkvRequestDialogCloseData data = new hkvRequestDialogCloseData();
        data.m_iResult = result;
        hkvCallback.TriggerCallbacks(pDlg->m_pOnRequestClose, (hkvCallbackData*)&data);
    }

    /// <summary>The profile settings page: the loaded profiles and their platforms.</summary>
    internal static hkvProfileSettingsDlg* CreateProfileSettingsDlg(HWND__* hParent, bool modifiable)
    {
        ListBox list = new ListBox();
        allatorProfileManager* pProfileManager = GetProfileManagerInstance();
        for (int i = 0; i < pProfileManager->m_iProfileCount; i++)
            list.Items.Add(new string(pProfileManager->m_pProfiles[i].m_szName) + " (" + (TargetDevice_e)pProfileManager->m_pProfiles[i].m_ePlatform + ")");
        hkvProfileSettingsDlg* pDlg = CreateWidget<hkvProfileSettingsDlg>(hParent, list);
        pDlg->m_bModifiable = modifiable;
        return pDlg;
    }

    #endregion
}
