// Stand-in for the editor framework: the editor's clipboard (data and the name of its type).
namespace CSharpFramework.Clipboard
{
  public class EditorClipboard
  {
    public object Data { get; set; }

    public string DataTypeName { get; set; }
  }
}
