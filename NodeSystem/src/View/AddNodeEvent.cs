/*
 * Declares a void handler delegate whose single argument is an AddNodeEventArgs object.
 */
using NodeSystem.RuleSystem;

namespace NodeSystem.View
{
	public delegate void AddNodeEvent(AddNodeEventArgs e);

}
