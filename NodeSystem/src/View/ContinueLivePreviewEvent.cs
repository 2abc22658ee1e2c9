/*
 * Declares a delegate type for handlers called with a NodeControl sender and returning nothing.
 */
namespace NodeSystem.View
{
	public delegate void ContinueLivePreviewEvent(NodeControl sender);

}
