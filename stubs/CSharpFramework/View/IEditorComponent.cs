// Stand-in for the editor framework: a panel that takes part in the editor's clipboard and shortcuts.
using CSharpFramework.Clipboard;
using CSharpFramework.ShortCuts;

namespace CSharpFramework.View
{
  public interface IEditorComponent
  {
    void OnCut();
    void OnCopy();
    void OnPaste();
    void OnDelete();
    bool CanCut();
    bool CanCopy();
    bool CanPaste();
    bool CanDelete();
    EditorClipboard Clipboard { get; }
    bool AllowGlobalShortCut(ShortCutAction shortcut);
    string GetDataTypeName();
  }
}
