// Stand-in for the Aga.Controls tree-grid library, which no registry here serves. Written from
// what the Todo program calls: the small types around TreeViewAdv.
using System;
using System.Collections;
using System.Windows.Forms;
using Aga.Controls.Tree.NodeControls;

namespace Aga.Controls.Tree
{
    /// <summary>
    /// The data behind the tree: the children of a tag (null for the top level), and events raised
    /// when the children of a tag change or when a shown value changes.
    /// </summary>
    public interface ITreeModel
    {
        IEnumerable GetChildren(object tag);
        event EventHandler<TreeModelEventArgs> StructureChanged;
        event EventHandler<TreeModelEventArgs> NodesChanged;
    }

    public class TreeModelEventArgs : EventArgs
    {
        public TreeModelEventArgs(object tag)
        {
            Tag = tag;
        }

        /// <summary>
        /// The tag whose children or values changed; null for the top level.
        /// </summary>
        public object Tag { get; private set; }
    }

    public interface IToolTipProvider
    {
        string GetToolTip(TreeNodeAdv node, NodeControl nodeControl);
    }

    public class TreeColumn
    {
        private int _width = 50;
        internal TreeViewAdv Owner;

        public string Header { get; set; }
        public SortOrder SortOrder { get; set; }
        public string TooltipText { get; set; }

        public int Width
        {
            get { return _width; }
            set
            {
                _width = value;
                if (Owner != null)
                    Owner.Repaint();
            }
        }
    }

    public class TreeNodeAdvMouseEventArgs : MouseEventArgs
    {
        public TreeNodeAdvMouseEventArgs(MouseEventArgs e, TreeNodeAdv node)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            Node = node;
        }

        public TreeNodeAdv Node { get; private set; }
    }

    /// <summary>
    /// Where a drag would drop: the row under the mouse and the place relative to it.
    /// </summary>
    public class DropPosition
    {
        public TreeNodeAdv Node { get; internal set; }
        public NodePosition Position { get; internal set; }
    }

    public enum NodePosition
    {
        Inside,
        Before,
        After
    }

    public enum VerticalAlignment
    {
        Top,
        Bottom,
        Center
    }

    public enum GridLineStyle
    {
        None,
        Horizontal
    }

    public enum TreeSelectionMode
    {
        Single,
        Multi
    }
}
