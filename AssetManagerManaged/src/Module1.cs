/*
 * Connects native callback handlers to managed editor objects (asset browser panel, manifest
 * settings dialog, asset manager, profile manager, collection panel, asset browser dialog) through
 * GCHandles. Each Allocate method stores a handle to the managed object in the first pointer-sized
 * slot of a native root, each Get method reads that slot back and casts the handle's target, and
 * each Free method releases the handle and clears the slot. Handler methods find the root 8 bytes
 * into the native handler, recover the managed object, read the native callback data at fixed
 * offsets and forward the values. A root must be allocated before any Get or handler uses it and
 * freed once after its last use.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

internal unsafe partial class Module1
{
    /// <summary>
    /// Yields the native character buffer of a native string object; HandleEngineMessage passes its
    /// result on as the message text.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static partial sbyte* GetCString(hkStringPtr* stringPtr);

    /// <summary>
    /// Converts the native query enum into the managed HelpSystemQuery value that
    /// HandleHelpSystemQuery compares against.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static partial hkvUiService.HelpSystemQuery GetHelpSystemQuery(HelpSystemQueryEnum* query);

    /// <summary>
    /// Win32 EnableWindow; a nonzero enable argument enables the window, and SetLastError lets a
    /// caller read a failure code through Marshal.GetLastWin32Error.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "EnableWindow", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int EnableWindow(HWND__* window, int enable);

    internal static void HandleAssetBrowserCallback(AssetManagerManaged.AssetBrowserPanelCallbackHandler* handler, IVisCallbackDataObject_cl* pData)
    {
        // The panel root sits 8 bytes into the handler; the callback data is handed to the
        // recovered panel unchanged.
        GetAssetBrowserPanel((AssetBrowserPanelRoot*)((byte*)handler + 8)).OnHandleCallback(pData);
    }

    internal static AssetBrowserPanelRoot* AllocateAssetBrowserPanelHandle(AssetBrowserPanelRoot* root, AssetManagerManaged.AssetBrowserPanel panel)
    {
        // A normal GCHandle keeps the panel reachable while native code holds only an integer, so
        // each allocation needs exactly one matching Free or the panel is never collected.
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(panel));
        *(void**)root = handle.ToPointer();
        return root;
    }

    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static void FreeAssetBrowserPanelHandle(AssetBrowserPanelRoot* root)
    {
        // After freeing, the slot is set to null, so a second Free or a later Get on the same root
        // works on an invalid handle.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)root));
        handle.Free();
        *(void**)root = null;
    }

    [SecuritySafeCritical]
    internal static AssetManagerManaged.AssetBrowserPanel GetAssetBrowserPanel(AssetBrowserPanelRoot* root)
    {
        // The cast throws InvalidCastException if the root holds a handle to an object of another
        // type.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)root));
        return (AssetManagerManaged.AssetBrowserPanel)handle.Target;
    }

    internal static hkvCallback* GetCallbackFromData(hkvCallbackData* data)
    {
        // The callback pointer is stored in the callback data after the leading pointer-sized
        // field.
        return *(hkvCallback**)((byte*)data + sizeof(void*));
    }

    internal static void HandleManifestSettingsCloseRequest(AssetManagerManaged.ManifestSettingsDlgCallbackHandler* handler, hkvCallbackData* pData)
    {
        ManifestSettingsDlgRoot* root = (ManifestSettingsDlgRoot*)((byte*)handler + 8);
        // Reads the dialog's own close callback from offset 24 of its native dialog object; close
        // requests carrying any other callback are ignored.
        hkvCallback* closeCallback = *(hkvCallback**)((byte*)GetManifestSettingsDlg(root).m_pManifestSettingsDlg + 24);
        if (GetCallbackFromData(pData) == closeCallback)
        {
            DialogResult result;
            hkvRequestDialogCloseData* closeData = (hkvRequestDialogCloseData*)pData;
            // A value of 1 after the two pointer-sized fields of the close data means accept and
            // maps to OK; every other value, including 0, closes the dialog as Cancel.
            if (*(int*)((byte*)closeData + 2 * sizeof(void*)) == 1)
            {
                result = DialogResult.OK;
            }
            else
            {
                result = DialogResult.Cancel;
            }
            // The dialog is resolved again from the root rather than reusing the earlier lookup;
            // both reads return the same object while the handle is alive.
            GetManifestSettingsDlg(root).DialogResult = result;
        }
    }

    internal static ManifestSettingsDlgRoot* AllocateManifestSettingsDlgHandle(ManifestSettingsDlgRoot* root, AssetManagerManaged.ManifestSettingsDlg dialog)
    {
        // Same handle pattern as the panel: the dialog stays reachable until
        // FreeManifestSettingsDlgHandle runs.
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(dialog));
        *(void**)root = handle.ToPointer();
        return root;
    }

    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static void FreeManifestSettingsDlgHandle(ManifestSettingsDlgRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)root));
        handle.Free();
        *(void**)root = null;
    }

    [SecuritySafeCritical]
    internal static AssetManagerManaged.ManifestSettingsDlg GetManifestSettingsDlg(ManifestSettingsDlgRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)root));
        return (AssetManagerManaged.ManifestSettingsDlg)handle.Target;
    }

    internal static void HandleEngineMessage(AssetManagementManaged.AssetManagerCallbackHandler* handler, hkvEngineMessageData* messageData)
    {
        // Locking the asset manager serializes message logging with any other code that locks the
        // same object.
        lock (GetAssetManager((AssetManagerRoot*)((byte*)handler + 8)))
        {
            // Type 0 is logged as an error, 1 and 2 as warnings, and any other type is read but
            // dropped without logging.
            int messageType = *(int*)((byte*)messageData + 2 * sizeof(void*));
            sbyte* text = GetCString((hkStringPtr*)((byte*)messageData + 3 * sizeof(void*)));
            if (messageType == 0)
            {
                LogEngineError(text);
            }
            else if (messageType == 1 || messageType == 2)
            {
                LogEngineWarning(text);
            }
        }
    }

    internal static void HandleHelpSystemQuery(AssetManagementManaged.AssetManagerCallbackHandler* handler, hkvCallbackData* pData)
    {
        hkvUiService.QueryHelpSystemData* queryData = (hkvUiService.QueryHelpSystemData*)pData;
        // Context and topic are native string pointers after the query, three and four pointer
        // sizes in; the answer is written back as a bool five pointer sizes in for the native
        // caller to read.
        string context = ManagedFramework.ConversionUtils.VStringToString(*(sbyte**)((byte*)queryData + 3 * sizeof(void*)));
        string topic = ManagedFramework.ConversionUtils.VStringToString(*(sbyte**)((byte*)queryData + 4 * sizeof(void*)));
        hkvUiService.HelpSystemQuery query = GetHelpSystemQuery((HelpSystemQueryEnum*)((byte*)queryData + 2 * sizeof(void*)));
        // Queries other than HasHelpPage and ShowHelpPage leave the result byte unchanged.
        if (query == hkvUiService.HelpSystemQuery.HasHelpPage)
        {
            *(bool*)((byte*)queryData + 5 * sizeof(void*)) = CSharpFramework.EditorManager.HelpSystem.HasHelpPage(context, topic);
        }
        else if (query == hkvUiService.HelpSystemQuery.ShowHelpPage)
        {
            *(bool*)((byte*)queryData + 5 * sizeof(void*)) = CSharpFramework.EditorManager.HelpSystem.ShowHelpPage((Control)AssetManagerManaged.AssetBrowserPanel.getGlobalInstance(), context, topic, null);
        }
    }

    internal static void HandleTransformStatusChanged(AssetManagementManaged.AssetManagerCallbackHandler* handler, hkvTransformStatus* transformStatus)
    {
        // The first byte is a flag, where any nonzero value becomes true, followed by seven ints
        // at 4-byte steps from offset 4 to 28; they are passed to the event constructor in that
        // order.
        CSharpFramework.AssetManagement.IAssetManager.TransformStatusChangedEvent statusEvent = new CSharpFramework.AssetManagement.IAssetManager.TransformStatusChangedEvent(
            *(byte*)transformStatus != 0,
            *(int*)((byte*)transformStatus + 4),
            *(int*)((byte*)transformStatus + 8),
            *(int*)((byte*)transformStatus + 12),
            *(int*)((byte*)transformStatus + 16),
            *(int*)((byte*)transformStatus + 20),
            *(int*)((byte*)transformStatus + 24),
            *(int*)((byte*)transformStatus + 28));
        ((CSharpFramework.AssetManagement.IAssetManager)GetAssetManagerForCallback((AssetManagerRoot*)((byte*)handler + 8))).OnTransformStatusChanged(statusEvent);
    }

    internal static void HandleEnableWindow(AssetManagementManaged.AssetManagerCallbackHandler* handler, hkvEnableWindowData* enableWindowData)
    {
        // Every open form is visited, but only top-level ones are passed on, so child forms with
        // TopLevel false keep their state.
        foreach (Form form in Application.OpenForms)
        {
            if (form != null && form.TopLevel)
            {
                // The byte after the two pointer-sized fields is passed straight through, so any
                // nonzero value enables the window and 0 disables it.
                EnableTopLevelWindow(form, *(byte*)((byte*)enableWindowData + 2 * sizeof(void*)));
            }
        }
    }

    internal static AssetManagerRoot* AllocateAssetManagerHandle(AssetManagerRoot* root, AssetManagementManaged.AssetManager manager)
    {
        // Allocates a GCHandle for the asset manager, which callback handlers later recover
        // through GetAssetManager or GetAssetManagerForCallback.
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(manager));
        *(void**)root = handle.ToPointer();
        return root;
    }

    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static void FreeAssetManagerHandle(AssetManagerRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)root));
        handle.Free();
        *(void**)root = null;
    }

    [SecuritySafeCritical]
    internal static AssetManagementManaged.AssetManager GetAssetManager(AssetManagerRoot* root)
    {
        // HandleEngineMessage uses this lookup for its lock target.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)root));
        return (AssetManagementManaged.AssetManager)handle.Target;
    }

    [SecuritySafeCritical]
    internal static AssetManagementManaged.AssetManager GetAssetManagerForCallback(AssetManagerRoot* root)
    {
        // Same lookup as GetAssetManager; HandleTransformStatusChanged uses this one.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)root));
        return (AssetManagementManaged.AssetManager)handle.Target;
    }

    internal static ProfileManagerRoot* StoreProfileManagerHandle(ProfileManagerRoot* root, AssetManagementManaged.ProfileManager manager)
    {
        // Same Allocate pattern under another name: ReleaseProfileManagerHandle is its matching
        // release.
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(manager));
        *(void**)root = handle.ToPointer();
        return root;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static void ReleaseProfileManagerHandle(ProfileManagerRoot* root)
    {
        // Frees the profile manager handle and clears the slot; GetProfileManager must not run on
        // the root afterwards.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)root));
        handle.Free();
        *(void**)root = null;
    }

    [SecuritySafeCritical]
    internal static AssetManagementManaged.ProfileManager GetProfileManager(ProfileManagerRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)root));
        return (AssetManagementManaged.ProfileManager)handle.Target;
    }

    /// <summary>
    /// Collection panel callbacks are accepted and do nothing.
    /// </summary>
    internal static void HandleCollectionPanelCallback(AssetManagerManaged.CollectionPanelCallbackHandler* handler, IVisCallbackDataObject_cl* pData)
    {
    }

    internal static CollectionPanelRoot* AllocateCollectionPanelHandle(CollectionPanelRoot* root, AssetManagerManaged.CollectionPanel panel)
    {
        // Handle to the collection panel; it stays reachable until FreeCollectionPanelHandle runs.
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(panel));
        *(void**)root = handle.ToPointer();
        return root;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeCollectionPanelHandle(CollectionPanelRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)root));
        handle.Free();
        *(void**)root = null;
    }

    internal static AssetBrowserDlgRoot* AllocateAssetBrowserDlgHandle(AssetBrowserDlgRoot* root, AssetManagementManaged.AssetBrowserDlg dialog)
    {
        // Handle to the asset browser dialog, which GetAssetBrowserDlg recovers and
        // FreeAssetBrowserDlgHandle releases.
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(dialog));
        *(void**)root = handle.ToPointer();
        return root;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeAssetBrowserDlgHandle(AssetBrowserDlgRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)root));
        handle.Free();
        *(void**)root = null;
    }

    [SecuritySafeCritical]
    internal static AssetManagementManaged.AssetBrowserDlg GetAssetBrowserDlg(AssetBrowserDlgRoot* root)
    {
        // Valid only between AllocateAssetBrowserDlgHandle and FreeAssetBrowserDlgHandle on the
        // same root.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)root));
        return (AssetManagementManaged.AssetBrowserDlg)handle.Target;
    }
}
