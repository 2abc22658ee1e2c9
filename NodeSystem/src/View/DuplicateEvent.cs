/*
 * Declares a void delegate type whose handlers are passed just the NodeControl sender.
 */
namespace NodeSystem.View
{
	public delegate void DuplicateEvent(NodeControl sender);

}
