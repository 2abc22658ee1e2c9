/*
 * Declares a void handler delegate whose one argument is the NodeControl sender.
 */
namespace NodeSystem.View
{
	public delegate void ActiveEvent(NodeControl sender);

}
