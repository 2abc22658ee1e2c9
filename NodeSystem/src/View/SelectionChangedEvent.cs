/*
 * Declares two void delegates: one takes a single NodeControl, the other a list of them.
 */
using System.Collections.Generic;

namespace NodeSystem.View
{
	public delegate void SelectionChangedEvent(NodeControl Control);

	public delegate void MultiNodeSelectionDelegate(List<NodeControl> Nodes);

}
