// Stand-in for the editor framework: the help button of a panel's tool strip (its menu: the panel's help page and a custom entry).
using System;
using System.Windows.Forms;

namespace CSharpFramework.Controls
{
  public class ToolStripHelpButton : ToolStripDropDownButton
  {
    ToolStripItem _customContextHelp;

    public ToolStripHelpButton(string helpKey, string helpContext, string helpManual)
    {
      Text = "Help";
      DisplayStyle = ToolStripItemDisplayStyle.Text;
      HelpKey = helpKey;
      HelpContext = helpContext;
      DropDownItems.Add("Help on " + helpKey, null, (s, e) => EditorManager.HelpSystem.ShowHelpPage(Owner, helpKey, helpContext, helpManual));
    }

    public string HelpKey { get; private set; }

    public string HelpContext { get; private set; }

    /// <summary>An extra menu entry, e.g. help on the selection.</summary>
    public ToolStripItem CustomContextHelp
    {
      get { return _customContextHelp; }
      set
      {
        if (_customContextHelp != null)
          DropDownItems.Remove(_customContextHelp);
        _customContextHelp = value;
        if (value != null)
          DropDownItems.Add(value);
      }
    }
  }
}
