/*
 * Builds a breadth-first spanning tree of TreeNodes from an origin over the given UndirectedNodes,
 * going level by level through each holder's Neighbors. Nodes that cannot be reached from the
 * origin are left out, and each tree node's AllChildren collects all its descendants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORDELOR.common.graph;

namespace LORDELOR.common
{
    public class UtilAlgo
    {
        private UtilAlgo() { }

        public static TreeNode breadthSearch(UndirectedNode origin, UndirectedNode[] nodes)
        {
            List<UndirectedNode> list = new List<UndirectedNode>();
            foreach (object o in nodes)
                list.Add((UndirectedNode)o);
            return breadthSearch(origin, list);
        }

        public static TreeNode breadthSearch(UndirectedNode origin, List<UndirectedNode> nodes)
        {
            TreeNode root = new TreeNode(origin);
            List<UndirectedNode> remainings = new List<UndirectedNode>();
            remainings.AddRange(nodes);
            // Removing the origin keeps it from becoming its own descendant.
            remainings.Remove(origin);

            List<TreeNode> actives = new List<TreeNode>();
            actives.Add(root);

            breadthSearch(actives, remainings);

            return root;
        }

        static void breadthSearch(List<TreeNode> actives, List<UndirectedNode> remainings)
        {
            List<TreeNode> actives2 = new List<TreeNode>();
            // added ensures a node reached from two parents in the same level is attached only
            // under the first.
            List<UndirectedNode> added = new List<UndirectedNode>();
            bool foundNewChild = false;

            foreach (TreeNode tn in actives)
            {
                foreach (UndirectedNode node in remainings)
                    if (tn.Holder.isConnectedWith(node)
                        && !added.Contains(node))
                    {
                        foundNewChild = true;
                        added.Add(node);
                        TreeNode child = new TreeNode(node, tn);
                        tn.addChild(child);
                        actives2.Add(child);

                        // addChild already put the child into its parent's AllChildren, so
                        // ancestors are filled from the grandparent up; e.g. for root→A→B, B is
                        // added to root here.
                        notifyChildrenUpwards(child);
                    }
            }

            actives.Clear();
            actives.AddRange(actives2);
            // Removal waits until after the level because changing remainings inside its foreach
            // would throw.
            foreach (UndirectedNode node in added)
                remainings.Remove(node);

            // Recursion ends when a level adds nothing or all nodes are placed.
            if (foundNewChild && remainings.Count > 0)
                breadthSearch(actives, remainings);
        }

        static void notifyChildrenUpwards(TreeNode addedChild)
        {
            for (TreeNode curParent = addedChild.Parent.Parent; curParent != null; curParent = curParent.Parent)
                curParent.AllChildren.Add(addedChild);
        }
    }
}
