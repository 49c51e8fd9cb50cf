/*
 * Moves tree nodes under a new parent and back. Parallel lists give, per node, its old parent and
 * old index and its new index; Redo inserts each node under the new parent, Undo under its
 * recorded old parent. A parent whose Tag is null stands for the tree root, so the node goes into
 * the model's root list. After the moves, the first node's ancestors are expanded and the view
 * scrolls to it.
 */
using System;
using Aga.Controls.Tree;
using System.Collections;

namespace Todo
{
    public class MoveCommand : Command
    {
        #region Variables
        // movement
        private Todo _todo;
        private TreeNodeAdv _newParent;
        /// <summary>
        /// The four lists are read at the same position i, so they must be in the same order as
        /// _nodes.
        /// </summary>
        private ArrayList _oldParents;
        /// <summary>
        /// Indexes are boxed Int32 values; other numeric types would fail the casts.
        /// </summary>
        private ArrayList _oldIndexes;
        private ArrayList _newIndexes;
        private ArrayList _nodes;
        #endregion
        
        #region Public Methods
        public MoveCommand(Todo todo, ArrayList nodes, TreeNodeAdv newParent, 
            ArrayList oldParents, ArrayList oldIndexes, ArrayList newIndexes)
        {
            _todo = todo;
            _newParent = newParent;
            _oldParents = oldParents;
            _oldIndexes = oldIndexes;
            _newIndexes = newIndexes;
            _nodes = nodes;
        }

        // Undo/Redo

        public override void Redo()
        {
            Int32 i = 0;
            // Nodes are handled in list order, so each index counts positions after the earlier
            // nodes of the list have already been inserted.
            foreach (TreeNodeAdv node in _nodes)
            {
                ((Node)node.Tag).Parent = null;
                if (_newParent.Tag == null)
                    _todo._model.Nodes.Insert((Int32)_newIndexes[i], (Node)node.Tag);
                else
                    ((Node)_newParent.Tag).Nodes.Insert((Int32)_newIndexes[i], (Node)node.Tag);
                // The row height is recomputed after reinsertion from the model node and the view
                // node that shows it.
                _todo.SetHeight((Node)node.Tag, node);
                i++;
            }
            ((TreeNodeAdv)_nodes[0]).ExpandParents();
            _todo.viewTree.ScrollTo(_todo.viewTree.FindNodeByTag(((TreeNodeAdv)_nodes[0]).Tag));
        }

        public override void Undo()
        {
            Int32 i = 0;
            foreach (TreeNodeAdv node in _nodes)
            {
                ((Node)node.Tag).Parent = null;
                if (((TreeNodeAdv)_oldParents[i]).Tag == null)
                    _todo._model.Nodes.Insert((Int32)_oldIndexes[i], (Node)node.Tag);
                else
                    ((Node)((TreeNodeAdv)_oldParents[i]).Tag).Nodes.Insert((Int32)_oldIndexes[i], (Node)node.Tag);
                _todo.SetHeight((Node)node.Tag, node);
                i++;
            }
            ((TreeNodeAdv)_nodes[0]).ExpandParents();
            _todo.viewTree.ScrollTo(_todo.viewTree.FindNodeByTag(((TreeNodeAdv)_nodes[0]).Tag));
        }
        #endregion
    }
}
