using System;
using Aga.Controls.Tree;

namespace Todo
{
    /// <summary>
    /// Undoable status change for several nodes; entry i of the old statuses belongs to node i. The
    /// completed date follows the status as the icon menu sets it.
    /// </summary>
    public class EditStatusCommand : Command
    {
        private TreeNodeAdv[] _nodes;
        private Int32[] _oldStatus;
        private Int32 _newStatus;
        private Todo _todo;

        public EditStatusCommand(Todo todo, TreeNodeAdv[] nodes, Int32[] oldStatus, Int32 newStatus)
        {
            _todo = todo;
            _nodes = nodes;
            _oldStatus = oldStatus;
            _newStatus = newStatus;
        }

        public TreeNodeAdv[] Nodes
        {
            get { return _nodes; }
        }

        public override void Undo()
        {
            _nodes[0].ExpandParents();
            _todo.viewTree.ScrollTo(_todo.viewTree.FindNodeByTag(_nodes[0].Tag));
            for (Int32 i = 0; i < _nodes.Length; i++)
                SetStatus((Node)_nodes[i].Tag, _oldStatus[i]);
        }

        public override void Redo()
        {
            _nodes[0].ExpandParents();
            _todo.viewTree.ScrollTo(_todo.viewTree.FindNodeByTag(_nodes[0].Tag));
            foreach (TreeNodeAdv node in _nodes)
                SetStatus((Node)node.Tag, _newStatus);
        }

        private static void SetStatus(Node n, Int32 status)
        {
            n.Status = status;
            n.CompletedDate = status == 4 ? DateTime.Today : DateTime.MinValue;
        }
    }
}
