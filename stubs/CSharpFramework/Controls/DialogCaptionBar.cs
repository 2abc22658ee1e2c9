// Stand-in for the editor framework: the caption bar at the top of the editor's dialogs (image, caption, description).
using System.Drawing;
using System.Windows.Forms;

namespace CSharpFramework.Controls
{
  public class DialogCaptionBar : UserControl
  {
    readonly PictureBox _picture = new PictureBox() { Dock = DockStyle.Left, Width = 48, SizeMode = PictureBoxSizeMode.CenterImage };
    readonly Label _caption = new Label() { Dock = DockStyle.Top, Height = 18, Font = new Font(Control.DefaultFont, FontStyle.Bold) };
    readonly Label _description = new Label() { Dock = DockStyle.Fill };

    public DialogCaptionBar()
    {
      Controls.Add(_description);
      Controls.Add(_caption);
      Controls.Add(_picture);
    }

    public string Caption
    {
      get { return _caption.Text; }
      set { _caption.Text = value; }
    }

    public string Description
    {
      get { return _description.Text; }
      set { _description.Text = value; }
    }

    public Image Image
    {
      get { return _picture.Image; }
      set { _picture.Image = value; }
    }

    public bool ShowImage
    {
      get { return _picture.Visible; }
      set { _picture.Visible = value; }
    }

    public bool ShowCaptionText
    {
      get { return _caption.Visible; }
      set { _caption.Visible = value; }
    }

    public Color SetFontColor
    {
      get { return _caption.ForeColor; }
      set { _caption.ForeColor = _description.ForeColor = value; }
    }

    public bool ShowBorder
    {
      get { return BorderStyle != BorderStyle.None; }
      set { BorderStyle = value ? BorderStyle.FixedSingle : BorderStyle.None; }
    }

    public bool CompactView { get; set; }

    public bool ShowBottomLine { get; set; }

    public string HelpContext { get; set; }

    public string HelpKey { get; set; }

    public string HelpManual { get; set; }
  }
}
