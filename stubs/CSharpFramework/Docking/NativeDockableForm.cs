// Stand-in for the editor framework: a dockable panel that hosts a native widget; it hears when it is docked elsewhere.
using System;

namespace CSharpFramework.Docking
{
  public class NativeDockableForm : DockableForm
  {
    public NativeDockableForm(DockingContainer container) : base(container)
    {
    }

    /// <summary>Docks the panel as a tab of its container, telling it before and after.</summary>
    public new void ShowDockable()
    {
      OnDockStateChanging(EventArgs.Empty);
      base.ShowDockable();
      OnDockStateChanged(EventArgs.Empty);
    }

    protected virtual void OnDockStateChanging(EventArgs e)
    {
    }

    protected virtual void OnDockStateChanged(EventArgs e)
    {
    }
  }
}
