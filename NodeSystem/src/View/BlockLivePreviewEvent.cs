/*
 * Declares a void handler delegate that is given only the NodeControl sender.
 */
namespace NodeSystem.View
{
	public delegate void BlockLivePreviewEvent(NodeControl sender);

}
