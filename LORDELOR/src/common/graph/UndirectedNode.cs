/*
 * Graph node whose edges are its Neighbors list; connect adds the edge on both sides, so
 * isConnectedWith answers from either end.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LORDELOR.common.graph
{
    public class UndirectedNode : Node
    {
        public List<UndirectedNode> Neighbors;


        public UndirectedNode()
        {
            this.Neighbors = new List<UndirectedNode>();
        }

        public UndirectedNode(List<UndirectedNode> neighbors)
        {
            this.Neighbors = neighbors;
        }


        public void connect(UndirectedNode other)
        {
            connect(this, other);
        }

        /// <summary>
        /// Uses only a and b, not this, and does not check for an existing edge, so repeated calls
        /// add duplicates.
        /// </summary>
        public void connect(UndirectedNode a, UndirectedNode b)
        {
            a.Neighbors.Add(b);
            b.Neighbors.Add(a);
        }

        public bool isConnectedWith(UndirectedNode other)
        {
            return this.Neighbors.Contains(other);
        }
    }
}
