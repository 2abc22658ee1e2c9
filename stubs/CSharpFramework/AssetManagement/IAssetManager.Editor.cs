// Stand-in for the editor framework: what the editor asks of its asset manager (asset dialogs, the browser, data directories, transform switches) and the transform status it hears back.
using System;

namespace CSharpFramework.AssetManagement
{
  public abstract partial class IAssetManager
  {
    /// <summary>The transform status of the asset library: whether it is transforming, and its seven counts.</summary>
    public class TransformStatusChangedEvent : EventArgs
    {
      public TransformStatusChangedEvent(bool transforming, int total, int queued, int inProgress, int succeeded, int failed, int skipped, int upToDate)
      {
        Transforming = transforming;
        Total = total;
        Queued = queued;
        InProgress = inProgress;
        Succeeded = succeeded;
        Failed = failed;
        Skipped = skipped;
        UpToDate = upToDate;
      }

      public bool Transforming { get; private set; }
      public int Total { get; private set; }
      public int Queued { get; private set; }
      public int InProgress { get; private set; }
      public int Succeeded { get; private set; }
      public int Failed { get; private set; }
      public int Skipped { get; private set; }
      public int UpToDate { get; private set; }
    }

    /// <summary>Raised when the asset library reports another transform status.</summary>
    public event EventHandler<TransformStatusChangedEvent> TransformStatusChanged;

    public void OnTransformStatusChanged(TransformStatusChangedEvent e)
    {
      TransformStatusChanged?.Invoke(this, e);
    }

    /// <summary>A dialog to pick an asset; the caller shows and disposes it.</summary>
    public abstract IOpenAssetDlg GetOpenAssetDialog(string caption, string description, string oldSelectedAsset, string[] assetDialogFilter, bool allowExternalFiles);

    public abstract IOpenAssetDlg GetOpenAssetDialog();

    /// <summary>Selects the asset in the asset browser; false if there is no browser or no such asset.</summary>
    public abstract bool ShowAssetInBrowser(string assetPath);

    /// <summary>Makes the directory an asset library; false if it could not be loaded.</summary>
    public abstract bool AddDataDirectory(string directory, string libraryName, bool silent, bool isProjectRoot, bool isStatic);

    public abstract bool AutomaticAssetTransform { get; set; }

    public abstract bool BackgroundProcessing { get; set; }

    public abstract bool UpdateAssetTransformationsOnExport { get; set; }

    public virtual void Dispose()
    {
    }
  }
}
