/*
 * Declares a void handler delegate that receives one BreakConnectionEventArgs argument.
 */
using NodeSystem.Model;

namespace NodeSystem.View
{
	public delegate void BreakConnectionEvent(BreakConnectionEventArgs e);

}
