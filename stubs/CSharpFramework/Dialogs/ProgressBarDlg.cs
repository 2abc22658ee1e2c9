// Stand-in for the editor framework: a dialog that shows the progress of a long task.
using System.Windows.Forms;

namespace CSharpFramework.Dialogs
{
  public class ProgressBarDlg : Form
  {
    ProgressBar _bar = new ProgressBar();

    public ProgressBarDlg(string title)
    {
      Text = title;
      _bar.Dock = DockStyle.Fill;
      Controls.Add(_bar);
      ClientSize = new System.Drawing.Size(300, 30);
    }

    /// <summary>0 to 100.</summary>
    public float Progress
    {
      get { return _bar.Value; }
      set { _bar.Value = System.Math.Max(0, System.Math.Min(100, (int)value)); }
    }
  }
}
