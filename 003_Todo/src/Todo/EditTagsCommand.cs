/*
 * Records the tag strings of several nodes before and after an edit, matched by position across
 * three arrays. Undo writes back the previous tags and Redo the new ones, after expanding and
 * scrolling to only the first node.
 */
using System;
using Aga.Controls.Tree;

namespace Todo
{
    public class EditTagsCommand : Command
    {
        private TreeNodeAdv[] _nodes;
        private String[] _previousTags;
        private String[] _newTags;
        private Todo _todo;

        public EditTagsCommand(Todo todo, TreeNodeAdv[] nodes, String[] previousTags, String[] newTags)
        {
            // Every array must have one entry per node; a length mismatch throws before anything
            // is stored.
            if (nodes.Length != previousTags.Length || nodes.Length != newTags.Length)
                throw new Exception();

            _nodes = nodes;
            _previousTags = previousTags;
            _newTags = newTags;
            _todo = todo;
        }

        public override void Undo()
        {
            // Only the first node is revealed, even though every node's tags change.
            _nodes[0].ExpandParents();
            _todo.viewTree.ScrollTo(_todo.viewTree.FindNodeByTag(_nodes[0].Tag));
            for (Int32 i = 0; i < _nodes.Length; i++)
                ((Node)_nodes[i].Tag).Tags = _previousTags[i];
        }

        public override void Redo()
        {
            _nodes[0].ExpandParents();
            _todo.viewTree.ScrollTo(_todo.viewTree.FindNodeByTag(_nodes[0].Tag));
            for (Int32 i = 0; i < _nodes.Length; i++)
                ((Node)_nodes[i].Tag).Tags = _newTags[i];
        }
    }
}
