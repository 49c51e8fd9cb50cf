/*
 * Records one node's text before and after an edit. Redo writes the new text and Undo the old one,
 * each first expanding the node's ancestors and scrolling to it so the change is visible.
 */
using System;
using Aga.Controls.Tree;

namespace Todo
{
    public class EditLabelCommand : Command
    {
        private TreeNodeAdv _node;
        private String _previousText;
        private String _currentText;
        private Todo _todo;

        public EditLabelCommand(Todo todo, TreeNodeAdv node, String previousText, String currentText)
        {
            _todo = todo;
            _node = node;
            _previousText = previousText;
            _currentText = currentText;
        }

        public override void Redo()
        {
            _node.ExpandParents();
            // The view node is looked up again by its model object rather than taken from _node
            // directly.
            _todo.viewTree.ScrollTo(_todo.viewTree.FindNodeByTag(_node.Tag));
            ((Node)_node.Tag).Text = _currentText;
        }

        public override void Undo()
        {
            _node.ExpandParents();
            _todo.viewTree.ScrollTo(_todo.viewTree.FindNodeByTag(_node.Tag));
            ((Node)_node.Tag).Text = _previousText;
        }
    }
}
