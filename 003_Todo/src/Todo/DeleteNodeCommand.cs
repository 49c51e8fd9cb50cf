/*
 * Removes tree nodes and can put each one back at its original parent and position. Both public
 * constructors go through the private one, which records each node, its parent and its index
 * before anything changes, taking them either from the current selection or from a given array.
 * Redo detaches the nodes' model objects; Undo reinserts them under their parent's model node, or
 * into the model root when the parent has no Tag.
 */
using System;
using Aga.Controls.Tree;

namespace Todo
{
    public class DeleteNodeCommand : Command
    {
        private Todo _todo;
        /// <summary>
        /// The three arrays run in parallel: entry i of each describes the same node.
        /// </summary>
        private TreeNodeAdv[] _deletedNodes;
        private TreeNodeAdv[] _deletedNodeParents;
        private int[] _indexes;

        public DeleteNodeCommand(Todo todo) : this(todo, null, true) { }

        public DeleteNodeCommand(Todo todo, TreeNodeAdv[] deletedNodes) : this(todo, deletedNodes, false) { }
        
        private DeleteNodeCommand(Todo todo, TreeNodeAdv[] deletedNodes, Boolean useSelectedNodes)
        {
            _todo = todo;
            if (useSelectedNodes)
            {
                _deletedNodes = new TreeNodeAdv[todo.viewTree.SelectedNodes.Count];
                _deletedNodeParents = new TreeNodeAdv[todo.viewTree.SelectedNodes.Count];
                _indexes = new Int32[todo.viewTree.SelectedNodes.Count];
                for (Int32 i = 0; i < todo.viewTree.SelectedNodes.Count; i++)
                {
                    _deletedNodes[i] = todo.viewTree.SelectedNodes[i];
                    _deletedNodeParents[i] = todo.viewTree.SelectedNodes[i].Parent;
                    // The index is read now, while the node is still in place, since Undo needs
                    // the position it held before removal.
                    _indexes[i] = todo.viewTree.SelectedNodes[i].Index;
                }
            }
            else
            {
                _deletedNodes = new TreeNodeAdv[deletedNodes.Length];
                _deletedNodeParents = new TreeNodeAdv[deletedNodes.Length];
                _indexes = new Int32[deletedNodes.Length];
                for (Int32 i = 0; i < deletedNodes.Length; i++)
                {
                    _deletedNodes[i] = deletedNodes[i];
                    _deletedNodeParents[i] = deletedNodes[i].Parent;
                    _indexes[i] = deletedNodes[i].Index;
                }
            }
        }

        #region Public Methods
        public override void Redo()
        {
            // just in case, expand all node's parents
            _deletedNodeParents[0].ExpandThisAndParents();
            // Scrolls to the first node before it is removed; FindNodeByTag looks up the view node
            // currently showing that model object.
            _todo.viewTree.ScrollTo(_todo.viewTree.FindNodeByTag(_deletedNodes[0].Tag));
            // Clearing Parent takes each model node out of its parent's list.
            foreach (TreeNodeAdv node in _deletedNodes)
            {
                ((Node)node.Tag).Parent = null;
            }
        }

        public override void Undo()
        {
            // Inserts in ascending index order, whatever the capture order: with siblings at 1
            // and 3, inserting 1 first leaves 3 still valid.
            Int32[] order = new Int32[_indexes.Length];
            // order starts as 0..n-1 and ends up listing entry positions by ascending recorded
            // index.
            for (Int32 i = 0; i < order.Length; i++)
                order[i] = i;
            // Array.Sort(keys, items) reorders order along with the sorted keys; sorting a clone
            // leaves _indexes unchanged for the inserts below, e.g. _indexes {3, 1} gives order
            // {1, 0}.
            Array.Sort((Int32[])_indexes.Clone(), order);
            foreach (Int32 i in order)
            {
                // A parent without a Tag stands for the tree root, so its children live directly
                // in the model's root list.
                if (_deletedNodeParents[i].Tag != null)
                {
                    ((Node)_deletedNodeParents[i].Tag).Nodes.Insert(_indexes[i], (Node)_deletedNodes[i].Tag);
                }
                else
                {
                    _todo._model.Nodes.Insert(_indexes[i], (Node)_deletedNodes[i].Tag);
                }
            }
            // expand all parents of re-added nodes
            _deletedNodeParents[0].ExpandThisAndParents();
            _todo.viewTree.ScrollTo(_todo.viewTree.FindNodeByTag(_deletedNodes[0].Tag));
        }
        #endregion
    }
}
