/*
 * Console that handles each incoming message by printing it unchanged.
 */
namespace ManagedFramework
{
	public partial class VisionLogConsole : CSharpFramework.View.IEditorConsole
    {
        public virtual void ParseMessage(string s)

        {

            Print(s);

        }
    }
}
