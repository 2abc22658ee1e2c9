// Stand-in for the editor framework: the editor's create-file dialog (plain WinForms).
using System.Windows.Forms;

namespace CSharpFramework.Dialogs
{
  public class CreateFileDlg
  {
    public string Caption { get; set; }

    public string Description { get; set; }

    /// <summary>The extensions offered, e.g. ".ShaderLib".</summary>
    public string[] Filter { get; set; } = new string[0];

    public string InitialDirectory { get; set; }

    public string Text { get; set; }

    /// <summary>The extension a new file gets.</summary>
    public string Ext { get; set; }

    public string FileName { get; set; }

    public DialogResult ShowDialog()
    {
      using (SaveFileDialog dlg = new SaveFileDialog())
      {
        dlg.Title = Text ?? Caption;
        dlg.InitialDirectory = InitialDirectory;
        dlg.FileName = FileName;
        dlg.DefaultExt = Ext;
        if (Filter.Length > 0)
          dlg.Filter = (Description ?? Caption) + "|" + string.Join(";", System.Array.ConvertAll(Filter, ext => "*" + ext));
        DialogResult result = dlg.ShowDialog();
        FileName = dlg.FileName;
        return result;
      }
    }
  }
}
