// Stand-in for the editor framework: a dialog that offers a choice of two options (plain WinForms).
using System.Windows.Forms;

namespace CSharpFramework.Dialogs
{
  public class BinaryChoiceDlg : Form
  {
    readonly Label _description = new Label() { Dock = DockStyle.Top, Height = 48 };
    readonly RadioButton _choice1 = new RadioButton() { Dock = DockStyle.Top };
    readonly RadioButton _choice2 = new RadioButton() { Dock = DockStyle.Top };

    public BinaryChoiceDlg()
    {
      FormBorderStyle = FormBorderStyle.FixedDialog;
      StartPosition = FormStartPosition.CenterParent;
      ClientSize = new System.Drawing.Size(420, 140);
      Button ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
      Controls.Add(_choice2);
      Controls.Add(_choice1);
      Controls.Add(_description);
      Controls.Add(ok);
      AcceptButton = ok;
    }

    public string Caption
    {
      get { return Text; }
      set { Text = value; }
    }

    public string Description
    {
      get { return _description.Text; }
      set { _description.Text = value; }
    }

    public string Choice1Text
    {
      get { return _choice1.Text; }
      set { _choice1.Text = value; }
    }

    public string Choice2Text
    {
      get { return _choice2.Text; }
      set { _choice2.Text = value; }
    }

    public bool Choice1Selected
    {
      get { return _choice1.Checked; }
      set { _choice1.Checked = value; _choice2.Checked = !value; }
    }

    public bool Choice2Selected
    {
      get { return _choice2.Checked; }
      set { _choice2.Checked = value; _choice1.Checked = !value; }
    }
  }
}
