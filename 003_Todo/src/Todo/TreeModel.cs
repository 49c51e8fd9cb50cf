/*
 * Feeds the tree view from a hidden root Node. GetChildren returns the top-level actions for a
 * null tag and otherwise casts the tag to Node and returns its children. Nodes call
 * OnStructureChanged and OnNodesChanged to raise the view's events, and a change at the root is
 * reported with a null tag.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using Aga.Controls.Tree;

namespace Todo
{
    /// <summary>
    /// The tree's data: the children of a root node whose Parent is null, so a top-level node's
    /// Parent.Parent is null.
    /// </summary>
    public class TreeModel : ITreeModel
    {
        private Node _root;

        public TreeModel()
        {
            _root = new Node();
            _root._model = this;
        }

        public Collection<Node> Nodes
        {
            get { return _root.Nodes; }
        }

        public event EventHandler<TreeModelEventArgs> StructureChanged;
        public event EventHandler<TreeModelEventArgs> NodesChanged;

        public IEnumerable GetChildren(Object tag)
        {
            return tag == null ? _root.Nodes : ((Node)tag).Nodes;
        }

        internal void OnStructureChanged(Node node)
        {
            if (StructureChanged != null)
                StructureChanged(this, new TreeModelEventArgs(node == _root ? null : node));
        }

        internal void OnNodesChanged(Node node)
        {
            if (NodesChanged != null)
                NodesChanged(this, new TreeModelEventArgs(node));
        }
    }
}
