/*
 * Empty base class for graph nodes; ProbNode adds followers and chances.
 */
namespace LORDELOR.common.graph
{
	public class Node
	{
		public Node ()
		{
		}
	}
}
