using System;
using Aga.Controls.Tree;

namespace Todo
{
    /// <summary>
    /// One action that is due, or starts today, as AlertIcon found it.
    /// </summary>
    public class Alert
    {
        private TreeNodeAdv _node;

        public Alert(TreeNodeAdv node)
        {
            _node = node;
        }

        public TreeNodeAdv Node
        {
            get { return _node; }
        }
    }
}
