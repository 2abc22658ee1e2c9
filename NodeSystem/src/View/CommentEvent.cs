/*
 * Declares two string-returning delegates: one is given a NodeControl, the other takes nothing.
 */
namespace NodeSystem.View
{
	public delegate string CommentRequested(NodeControl Control);

	public delegate string PerformanceMetricsRequested();

}
