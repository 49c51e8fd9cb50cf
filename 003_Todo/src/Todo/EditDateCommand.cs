/*
 * Undoes and redoes a start or due date change on a group of tree rows. Redo writes the one new
 * date into every node, while Undo gives each node back its own earlier date, so a selection with
 * mixed dates returns to those mixed dates. Both first bring the first node into view, and the
 * flag fixed at construction decides which Node property SetDate writes.
 */
using System;
using Aga.Controls.Tree;

namespace Todo
{
    /// <summary>
    /// Undoable start or due date change for several nodes; entry i of the old dates belongs to
    /// node i, and DateTime.MinValue means no date.
    /// </summary>
    public class EditDateCommand : Command
    {
        private TreeNodeAdv[] _nodes;
        private DateTime[] _oldDates;
        private DateTime _newDate;
        private Boolean _isBeginDate;
        private Todo _todo;

        /// <summary>
        /// The nodes array must hold at least one node, and oldDates at least as many entries as
        /// nodes: Undo and Redo read _nodes[0], and Undo reads _oldDates[i] for each node.
        /// </summary>
        public EditDateCommand(Todo todo, TreeNodeAdv[] nodes, DateTime[] oldDates, DateTime newDate, Boolean isBeginDate)
        {
            _todo = todo;
            _nodes = nodes;
            _oldDates = oldDates;
            _newDate = newDate;
            _isBeginDate = isBeginDate;
        }

        public TreeNodeAdv[] Nodes
        {
            get { return _nodes; }
        }

        public Boolean IsBeginDate
        {
            get { return _isBeginDate; }
        }

        public override void Undo()
        {
            _nodes[0].ExpandParents();
            _todo.viewTree.ScrollTo(_todo.viewTree.FindNodeByTag(_nodes[0].Tag));
            for (Int32 i = 0; i < _nodes.Length; i++)
                SetDate((Node)_nodes[i].Tag, _oldDates[i]);
        }

        public override void Redo()
        {
            _nodes[0].ExpandParents();
            _todo.viewTree.ScrollTo(_todo.viewTree.FindNodeByTag(_nodes[0].Tag));
            foreach (TreeNodeAdv node in _nodes)
                SetDate((Node)node.Tag, _newDate);
        }

        private void SetDate(Node n, DateTime date)
        {
            if (_isBeginDate)
                n.BeginDate = date;
            else
                n.DueDate = date;
        }
    }
}
