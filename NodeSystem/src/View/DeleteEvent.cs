/*
 * Declares a void delegate whose handlers receive the NodeControl sender as their only argument.
 */
namespace NodeSystem.View
{
	public delegate void DeleteEvent(NodeControl sender);

}
