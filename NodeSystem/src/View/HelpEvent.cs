/*
 * Declares a void handler delegate taking one NodeControl argument, the sender.
 */
namespace NodeSystem.View
{
	public delegate void HelpEvent(NodeControl sender);

}
