// Stand-in for the docking library's DockState (the editor's panels name it by its version 1 namespace): where a panel is shown.
namespace WeifenLuo.WinFormsUI
{
  public enum DockState
  {
    Unknown, Float, DockTopAutoHide, DockLeftAutoHide, DockBottomAutoHide, DockRightAutoHide,
    Document, DockTop, DockLeft, DockBottom, DockRight, Hidden
  }
}
