/*
 * Declares a void delegate taking a NodePinControl together with a Finished flag.
 */
namespace NodeSystem.View
{
	public delegate void DragAndDropEvent(NodePinControl Control, bool Finished);

}
