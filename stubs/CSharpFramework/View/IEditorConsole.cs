// Stand-in for the editor framework: the console the editor prints engine messages to.
namespace CSharpFramework.View
{
  public interface IEditorConsole
  {
    void ParseMessage(string s);
    void Print(string s);
  }
}
