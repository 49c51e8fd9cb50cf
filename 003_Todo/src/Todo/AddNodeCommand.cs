/*
 * Adds a new node with the default action text next to or under each node selected when the
 * command was built, or at the top level when nothing was selected, and keeps the resulting view
 * nodes so Undo can take them out again. Do performs the first addition; Redo after an Undo calls
 * Do again, which builds fresh Node objects rather than reinserting the detached ones. The _done
 * flag forces the calls to alternate: Do or Redo, then Undo, then Redo, and so on.
 */
using System;
using Aga.Controls.Tree;
using System.Collections.ObjectModel;

namespace Todo
{
    public class AddNodeCommand : Command
    {
        private Todo _todo;
        private TreeNodeAdv[] _addedNodes;

        /// <summary>
        /// True while the added nodes are in the tree: Do and Redo throw when it is set, Undo
        /// throws when it is clear.
        /// </summary>
        private Boolean _done;
        /// <summary>
        /// Values other than 1 or 2 attach the new node nowhere.
        /// </summary>
        private Int32 _option;

        // Option = 1 -> siblings of node
        // Option = 2 -> children of node

        private Collection<TreeNodeAdv> _selectedNodes;

        public AddNodeCommand(Todo todo, Int32 option)
        {
            _option = option;
            _done = false;
            _todo = todo;
            // The selection is copied here, so later selection changes in the view do not alter
            // which nodes Do targets.
            _selectedNodes = new Collection<TreeNodeAdv>();
            foreach (TreeNodeAdv t in todo.viewTree.SelectedNodes)
                _selectedNodes.Add(t);
        }

        #region Public Methods
        
        public override void Undo()
        {
            if (!_done)
                throw new Exception();

            // Scrolls to the first added node before the nodes are detached.
            _todo.viewTree.ScrollTo(_addedNodes[0]);
            // Clearing the model node's Parent is the same step DeleteNodeCommand.Redo uses to
            // take a node out of the tree.
            foreach (TreeNodeAdv node in _addedNodes)
                ((Node)node.Tag).Parent = null;

            _done = false;
        }

        public override void Redo()
        {
            if (_done)
                throw new Exception();

            Do();
        }

        public void Do()
        {
            if (_done)
                throw new Exception();

            _done = true;

            if (_selectedNodes.Count > 0)
            {
                Int32 addedIndex = 0;
                // One slot per selected node, filled in selection order.
                _addedNodes = new TreeNodeAdv[_selectedNodes.Count];
                TreeNodeAdv temp = null;

                foreach (TreeNodeAdv n in _selectedNodes)
                {
                    Node sel = (Node)n.Tag;
                    Node added = new Node(Todo.DEFAULT_NEW_ACTION_TEXT, NodeStatus.Current);
                    _todo.SetImage(added);
                    if (_option == 1)
                        sel.Parent.Nodes.Add(added);
                    else if (_option == 2)
                        sel.Nodes.Add(added);

                    // The view node is looked up only after the model insert, since that insert is
                    // what puts the node in the tree.
                    temp = _todo.viewTree.FindNodeByTag(added);
                    // Scrolling happens only for a single selection, so adding several nodes does
                    // not jump the view for each one.
                    if (_selectedNodes.Count == 1)
                        _todo.viewTree.ScrollTo(temp);
                    _todo.SetHeight(added, temp);

                    // Expanding the selected node makes a new child visible when option 2 is used.
                    n.Expand();
                    temp.Expand();

                    _addedNodes[addedIndex] = temp;
                    addedIndex++;
                }

                // With exactly one target, the selection moves to the new node and its text editor
                // opens so it can be renamed at once.
                if (_selectedNodes.Count == 1)
                {
                    // Always deselects index 0; the loop ends only once the view has emptied
                    // SelectedNodes.
                    while (_todo.viewTree.SelectedNodes.Count > 0)
                        _todo.viewTree.SelectedNodes[0].IsSelected = false;

                    temp.IsSelected = true;
                    _todo._nodeTextBox.BeginEdit();
                }
            }
            else
            {
                // With no selection the node is appended to the model's root list.
                Node added = new Node(Todo.DEFAULT_NEW_ACTION_TEXT, NodeStatus.Current);
                _todo.SetImage(added);
                _todo._model.Nodes.Add(added);

                TreeNodeAdv temp = _todo.viewTree.FindNodeByTag(added);
                _todo.SetHeight(added, temp);

                while (_todo.viewTree.SelectedNodes.Count > 0)
                    _todo.viewTree.SelectedNodes[0].IsSelected = false;

                temp.IsSelected = true;
                _todo.viewTree.ScrollTo(temp);
                _todo._nodeTextBox.BeginEdit();

                // A one-element array keeps Undo's use of _addedNodes[0] valid on this path as
                // well.
                _addedNodes = new TreeNodeAdv[1];
                _addedNodes[0] = temp;
            }
        }
        #endregion
    }
}
