// Stand-in for the editor framework: the editor's open-file dialog (plain WinForms).
using System.Windows.Forms;

namespace CSharpFramework.Dialogs
{
  public class OpenFileDlg
  {
    public string Caption { get; set; }

    public string Description { get; set; }

    /// <summary>The extensions offered, e.g. ".scene".</summary>
    public string[] Filter { get; set; } = new string[0];

    public string InitialDirectory { get; set; }

    public string Text { get; set; }

    public string FileName { get; set; }

    public void Dispose()
    {
    }

    public DialogResult ShowDialog()
    {
      using (OpenFileDialog dlg = new OpenFileDialog())
      {
        dlg.Title = Text ?? Caption;
        dlg.InitialDirectory = InitialDirectory;
        if (Filter.Length > 0)
          dlg.Filter = (Description ?? Caption) + "|" + string.Join(";", System.Array.ConvertAll(Filter, ext => "*" + ext));
        DialogResult result = dlg.ShowDialog();
        FileName = dlg.FileName;
        return result;
      }
    }
  }
}
