// Stand-in for the editor framework: the dialog that picks one asset (or several) of the asset libraries.
using System;
using System.Windows.Forms;

namespace CSharpFramework.AssetManagement
{
  public interface IOpenAssetDlg : IDisposable
  {
    string Caption { get; set; }
    string Description { get; set; }
    /// <summary>The asset types to offer.</summary>
    string[] Filter { get; set; }
    bool MultiSelection { get; set; }
    bool AllowExternalFiles { get; set; }
    /// <summary>The picked asset; set beforehand, the one selected when the dialog opens.</summary>
    string SelectedAsset { get; set; }
    string[] SelectedAssets { get; set; }
    DialogResult ShowDialog();
    DialogResult ShowDialog(IWin32Window owner);
  }
}
