/*
 * Declares a void delegate whose sole parameter is a NodePinControlConnectEventArgs object.
 */
using NodeSystem.Model;

namespace NodeSystem.View
{
	public delegate void NodePinControlConnectEvent(NodePinControlConnectEventArgs e);

}
