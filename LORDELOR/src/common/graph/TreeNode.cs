/*
 * Tree node wrapping an UndirectedNode holder, with Children for direct children and AllChildren
 * for every descendant. addChild only fills this node's own lists, so filling ancestors'
 * AllChildren is left to the builder, as UtilAlgo does. getPathToChild depends on that to find
 * which branch holds a target.
 */
using System.Collections.Generic;

namespace LORDELOR.common.graph
{
    public class TreeNode : Node
    {
        public List<TreeNode> AllChildren;
        public List<TreeNode> Children;
        public TreeNode Parent;
        public UndirectedNode Holder;


        public bool IsRoot { get { return this.Parent == null; } }
        public bool IsLeaf { get { return this.Children.Count == 0; } }
        public int ChildCount { get { return this.Children.Count; } }


        public TreeNode()
        {
            init(null, null, new List<TreeNode>());
        }

        public TreeNode(UndirectedNode holder)
        {
            init(holder, null, new List<TreeNode>());
        }

        public TreeNode(UndirectedNode holder, TreeNode parent)
        {
            init(holder, parent, new List<TreeNode>());
        }

        /// <summary>
        /// Uses the given list as Children; AllChildren starts empty and does not include them.
        /// </summary>
        public TreeNode(TreeNode parent, List<TreeNode> children)
        {
            init(null, parent, children);
        }
        

        void init(UndirectedNode holder, TreeNode parent, List<TreeNode> children)
        {
            this.Holder = holder;
            this.Parent = parent;
            this.Children = children;
            this.AllChildren = new List<TreeNode>();
        }


        /// <summary>
        /// Does not set child.Parent; that is passed to the child's constructor.
        /// </summary>
        public void addChild(TreeNode child)
        {
            this.Children.Add(child);
            this.AllChildren.Add(child);
        }

        public bool holderInChildren(UndirectedNode holder)
        {
            return holderInSet(holder, this.Children);
        }

        public bool holderInAllChildren(UndirectedNode holder)
        {
            return holderInSet(holder, this.AllChildren);
        }

        bool holderInSet(UndirectedNode holder, List<TreeNode> set)
        {
            foreach (TreeNode node in set)
                if (node.Holder == holder)
                    return true;
            return false;
        }

        public TreeNode getTreeNodeOfHolderInAllChildren(UndirectedNode holder)
        {
            foreach (TreeNode node in this.AllChildren)
                if (node.Holder == holder)
                    return node;
            return null;
        }

        public List<TreeNode> getPathToChild(TreeNode target)
        {
            return getPathToChild(target.Holder);
        }

        /// <summary>
        /// Descends through the first child whose subtree holds target and returns the nodes from
        /// this one down to the target's node, e.g. root→A→B with B's holder gives [root, A, B].
        /// </summary>
        public List<TreeNode> getPathToChild(UndirectedNode target)
        {
            List<TreeNode> result = new List<TreeNode>();
            foreach (TreeNode node in this.Children)
                if (node.holderInAllChildren(target) || node.Holder == target)
                {
                    // add the current node, as it is on the path...
                    result.Add(this);
                    // ...and all other nodes on the path.
                    result.AddRange(node.getPathToChild(target));
                    return result;
                }
            // Reached at the target itself, or when target is not below this node, which returns
            // only this node.
            result.Add(this);
            return result;
        }
    }
}
