// Stand-in for the Aga.Controls tree-grid library, which no registry here serves. Written from
// what the Todo program calls: one row of the tree.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Aga.Controls.Tree
{
    /// <summary>
    /// The view of one model tag. The tree keeps one per tag, so a tag removed and inserted again
    /// gets the same node back, with its height.
    /// </summary>
    public class TreeNodeAdv
    {
        private TreeViewAdv _tree;
        internal TreeNodeAdv _parent;
        internal List<TreeNodeAdv> _children = new List<TreeNodeAdv>();
        private bool _isExpanded;
        /// <summary>
        /// -1 until the program sets a height; the tree's RowHeight applies until then.
        /// </summary>
        private int _height = -1;

        internal TreeNodeAdv(TreeViewAdv tree, object tag)
        {
            _tree = tree;
            Tag = tag;
        }

        public object Tag { get; private set; }

        public TreeNodeAdv Parent
        {
            get { return _parent; }
        }

        public ReadOnlyCollection<TreeNodeAdv> Children
        {
            get { return _children.AsReadOnly(); }
        }

        public int Index
        {
            get { return _parent == null ? -1 : _parent._children.IndexOf(this); }
        }

        /// <summary>
        /// The root is level 0, top-level rows are level 1.
        /// </summary>
        public int Level
        {
            get { return _parent == null ? 0 : _parent.Level + 1; }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;
                _tree.Repaint();
            }
        }

        public int Height
        {
            get { return _height < 0 ? _tree.RowHeight : _height; }
            set
            {
                _height = value;
                _tree.Repaint();
            }
        }

        public bool IsSelected
        {
            get { return _tree.IsSelected(this); }
            set { _tree.SetSelected(this, value); }
        }

        /// <summary>
        /// True while the node hangs below the tree's root.
        /// </summary>
        internal bool IsAttached
        {
            get
            {
                TreeNodeAdv node = this;
                while (node._parent != null)
                    node = node._parent;
                return node == _tree.Root;
            }
        }

        public void Expand()
        {
            IsExpanded = true;
        }

        public void ExpandParents()
        {
            for (TreeNodeAdv parent = _parent; parent != null; parent = parent._parent)
                parent.IsExpanded = true;
        }

        public void ExpandThisAndParents()
        {
            Expand();
            ExpandParents();
        }
    }
}
