// Stand-in for the Aga.Controls tree-grid library, which no registry here serves. Written from
// what the Todo program calls: a tree of rows under a column header, each column drawing its node
// controls, with selection, in-place editing, drag and drop and tooltips.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Aga.Controls.Tree.NodeControls;

namespace Aga.Controls.Tree
{
    public class TreeViewAdv : Control
    {
        #region Variables
        private const int IndentWidth = 16;
        private static readonly Color SelectionColor = Color.FromArgb(205, 230, 255);

        private ITreeModel _model;
        private TreeNodeAdv _root;
        /// <summary>
        /// One view node per model tag, kept after the tag leaves the tree so that undo and moves
        /// get the same node back.
        /// </summary>
        private Dictionary<object, TreeNodeAdv> _nodes = new Dictionary<object, TreeNodeAdv>();
        /// <summary>
        /// In the order of selecting; the last one is the current node.
        /// </summary>
        private List<TreeNodeAdv> _selection = new List<TreeNodeAdv>();
        private int _updateCount;

        /// <summary>
        /// Only a vertical scroll bar exists in this stub, so columns wider than the control are
        /// cut off; Aga.Controls also has a horizontal scroll bar.
        /// </summary>
        private VScrollBar _scrollBar = new VScrollBar();
        private TextBox _editor = new TextBox();
        private NodeTextBox _editControl;
        private TreeNodeAdv _editNode;
        private ToolTip _toolTip = new ToolTip();
        private string _toolTipText;

        private TreeNodeAdv _anchor;
        private TreeNodeAdv _pendingClick;
        private bool _dragReady;
        private Point _dragStart;
        #endregion

        /// <summary>
        /// One laid-out node control of a row.
        /// </summary>
        private class Cell
        {
            public NodeControl Control;
            public DrawEventArgs Args;
            public Rectangle Bounds;
            public int ColumnRight;
        }

        public TreeViewAdv()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            _root = new TreeNodeAdv(this, null);
            _root.IsExpanded = true;
            NodeControls = new OwnedCollection<NodeControl>(delegate(NodeControl c) { c.Parent = this; });
            Columns = new OwnedCollection<TreeColumn>(delegate(TreeColumn c) { c.Owner = this; });
            RowHeight = 16;
            ColumnHeaderHeight = 20;
            DropPosition = new DropPosition();
            DragDropMarkColor = Color.Black;
            DragDropMarkWidth = 2;
            LineColor = SystemColors.ControlDark;

            _scrollBar.Dock = DockStyle.Right;
            _scrollBar.Visible = false;
            _scrollBar.ValueChanged += delegate { EndEdit(true); Invalidate(); };
            Controls.Add(_scrollBar);
            _editor.Visible = false;
            _editor.KeyDown += new KeyEventHandler(_editor_KeyDown);
            _editor.LostFocus += delegate { EndEdit(true); };
            Controls.Add(_editor);
        }

        #region Properties
        public Collection<NodeControl> NodeControls { get; private set; }
        public Collection<TreeColumn> Columns { get; private set; }
        public TreeSelectionMode SelectionMode { get; set; }
        public int RowHeight { get; set; }
        public int ColumnHeaderHeight { get; set; }
        public bool UseColumns { get; set; }
        public bool ShowNodeToolTips { get; set; }
        public IToolTipProvider DefaultToolTipProvider { get; set; }
        /// <summary>
        /// Stored but never read in this stub, so no image of the dragged rows follows the mouse,
        /// unlike Aga.Controls, which draws one when this is true.
        /// </summary>
        public bool DisplayDraggingNodes { get; set; }
        public Color DragDropMarkColor { get; set; }
        public float DragDropMarkWidth { get; set; }
        public bool FullRowSelect { get; set; }
        public GridLineStyle GridLineStyle { get; set; }
        public Color LineColor { get; set; }
        /// <summary>
        /// Stored but never read in this stub, so no lines join parents and children, unlike
        /// Aga.Controls, which draws them when this is true.
        /// </summary>
        public bool ShowLines { get; set; }
        public DropPosition DropPosition { get; private set; }

        public event ItemDragEventHandler ItemDrag;

        public TreeNodeAdv Root
        {
            get { return _root; }
        }

        public ITreeModel Model
        {
            get { return _model; }
            set
            {
                if (_model != null)
                {
                    _model.StructureChanged -= new EventHandler<TreeModelEventArgs>(_model_StructureChanged);
                    _model.NodesChanged -= new EventHandler<TreeModelEventArgs>(_model_NodesChanged);
                }
                _model = value;
                if (_model != null)
                {
                    _model.StructureChanged += new EventHandler<TreeModelEventArgs>(_model_StructureChanged);
                    _model.NodesChanged += new EventHandler<TreeModelEventArgs>(_model_NodesChanged);
                }
                Synchronize(_root);
            }
        }

        /// <summary>
        /// Every node below the root, depth first; a copy, so the tree may change while it is
        /// walked.
        /// </summary>
        public IEnumerable<TreeNodeAdv> AllNodes
        {
            get
            {
                List<TreeNodeAdv> nodes = new List<TreeNodeAdv>();
                AddAll(_root, nodes, false);
                return nodes;
            }
        }

        /// <summary>
        /// The selection in tree order.
        /// </summary>
        public ReadOnlyCollection<TreeNodeAdv> SelectedNodes
        {
            get
            {
                List<TreeNodeAdv> selected = new List<TreeNodeAdv>();
                if (_selection.Count > 0)
                {
                    foreach (TreeNodeAdv node in AllNodes)
                    {
                        if (_selection.Contains(node))
                            selected.Add(node);
                    }
                }
                return selected.AsReadOnly();
            }
        }

        public TreeNodeAdv SelectedNode
        {
            get { return CurrentNode; }
            set
            {
                _selection.Clear();
                if (value != null)
                    SetSelected(value, true);
                Repaint();
            }
        }

        internal TreeNodeAdv CurrentNode
        {
            get { return _selection.Count > 0 ? _selection[_selection.Count - 1] : null; }
        }

        private int HeaderHeight
        {
            get { return UseColumns ? ColumnHeaderHeight : 0; }
        }
        #endregion

        #region Model
        private void _model_StructureChanged(object sender, TreeModelEventArgs e)
        {
            TreeNodeAdv parent = e.Tag == null ? _root : FindNodeByTag(e.Tag);
            if (parent != null)
                Synchronize(parent);
        }

        private void _model_NodesChanged(object sender, TreeModelEventArgs e)
        {
            Repaint();
        }

        private void Synchronize(TreeNodeAdv parent)
        {
            SynchronizeChildren(parent);
            _selection.RemoveAll(delegate(TreeNodeAdv node) { return !node.IsAttached; });
            if (_editNode != null && !_editNode.IsAttached)
                EndEdit(false);
            Repaint();
        }

        /// <summary>
        /// Rebuilds the children of a node and everything below it from the model.
        /// </summary>
        private void SynchronizeChildren(TreeNodeAdv parent)
        {
            List<TreeNodeAdv> children = new List<TreeNodeAdv>();
            if (_model != null)
            {
                foreach (object tag in _model.GetChildren(parent.Tag))
                {
                    TreeNodeAdv node;
                    if (!_nodes.TryGetValue(tag, out node))
                    {
                        node = new TreeNodeAdv(this, tag);
                        _nodes.Add(tag, node);
                    }
                    children.Add(node);
                }
            }
            foreach (TreeNodeAdv old in parent._children)
            {
                if (old._parent == parent && !children.Contains(old))
                    old._parent = null;
            }
            parent._children = children;
            foreach (TreeNodeAdv node in children)
            {
                node._parent = parent;
                SynchronizeChildren(node);
            }
        }

        public TreeNodeAdv FindNodeByTag(object tag)
        {
            TreeNodeAdv node;
            if (tag != null && _nodes.TryGetValue(tag, out node) && node.IsAttached)
                return node;
            return null;
        }

        private static void AddAll(TreeNodeAdv parent, List<TreeNodeAdv> nodes, bool visibleOnly)
        {
            foreach (TreeNodeAdv node in parent._children)
            {
                if (!visibleOnly || node.Height > 0)
                    nodes.Add(node);
                if (!visibleOnly || node.IsExpanded)
                    AddAll(node, nodes, visibleOnly);
            }
        }

        /// <summary>
        /// The rows on show, top to bottom: rows of height 0 and the children of collapsed rows are
        /// left out.
        /// </summary>
        private List<TreeNodeAdv> VisibleRows()
        {
            List<TreeNodeAdv> rows = new List<TreeNodeAdv>();
            AddAll(_root, rows, true);
            return rows;
        }
        #endregion

        #region Update, selection and scrolling
        public void BeginUpdate()
        {
            _updateCount++;
        }

        public void EndUpdate()
        {
            if (_updateCount > 0)
                _updateCount--;
            Repaint();
        }

        /// <summary>
        /// Painting waits while an update is under way.
        /// </summary>
        internal void Repaint()
        {
            if (_updateCount == 0)
                Invalidate();
        }

        internal bool IsSelected(TreeNodeAdv node)
        {
            return _selection.Contains(node);
        }

        internal void SetSelected(TreeNodeAdv node, bool value)
        {
            _selection.Remove(node);
            if (value && node.IsAttached)
            {
                if (SelectionMode == TreeSelectionMode.Single)
                    _selection.Clear();
                _selection.Add(node);
            }
            Repaint();
        }

        private void SelectOnly(TreeNodeAdv node)
        {
            SelectedNode = node;
            _anchor = node;
            ScrollTo(node);
        }

        public void ScrollTo(TreeNodeAdv node)
        {
            UpdateScrollBar();
            int top = 0;
            foreach (TreeNodeAdv row in VisibleRows())
            {
                if (row == node)
                {
                    int view = ClientSize.Height - HeaderHeight;
                    if (top < _scrollBar.Value)
                        SetScroll(top);
                    else if (top + row.Height > _scrollBar.Value + view)
                        SetScroll(top + row.Height - view);
                    return;
                }
                top += row.Height;
            }
        }

        private void SetScroll(int value)
        {
            int max = Math.Max(0, _scrollBar.Maximum - _scrollBar.LargeChange + 1);
            _scrollBar.Value = Math.Max(0, Math.Min(max, value));
        }

        private void UpdateScrollBar()
        {
            int total = 0;
            foreach (TreeNodeAdv row in VisibleRows())
                total += row.Height;
            int view = ClientSize.Height - HeaderHeight;
            if (total > view && view > 0)
            {
                _scrollBar.Maximum = total - 1;
                _scrollBar.LargeChange = view;
                _scrollBar.SmallChange = RowHeight;
                _scrollBar.Visible = true;
                SetScroll(_scrollBar.Value);
            }
            else
            {
                _scrollBar.Visible = false;
                _scrollBar.Value = 0;
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            UpdateScrollBar();
            SetScroll(_scrollBar.Value - e.Delta / 120 * 3 * RowHeight);
            base.OnMouseWheel(e);
        }
        #endregion

        #region Layout and hit testing
        /// <summary>
        /// Each visible row with its bounds, the first row just below the column header.
        /// </summary>
        private IEnumerable<KeyValuePair<TreeNodeAdv, Rectangle>> Rows()
        {
            int y = HeaderHeight - _scrollBar.Value;
            int width = ClientSize.Width - (_scrollBar.Visible ? _scrollBar.Width : 0);
            foreach (TreeNodeAdv row in VisibleRows())
            {
                yield return new KeyValuePair<TreeNodeAdv, Rectangle>(row, new Rectangle(0, y, width, row.Height));
                y += row.Height;
            }
        }

        private Rectangle GetRowBounds(TreeNodeAdv node)
        {
            foreach (KeyValuePair<TreeNodeAdv, Rectangle> row in Rows())
            {
                if (row.Key == node)
                    return row.Value;
            }
            return Rectangle.Empty;
        }

        public TreeNodeAdv GetNodeAt(Point point)
        {
            if (point.Y < HeaderHeight)
                return null;
            foreach (KeyValuePair<TreeNodeAdv, Rectangle> row in Rows())
            {
                if (row.Value.Contains(point))
                    return row.Key;
            }
            return null;
        }

        /// <summary>
        /// The expand and collapse box, left of the first column's controls.
        /// </summary>
        private static Rectangle GetGlyphBounds(TreeNodeAdv node, Rectangle row)
        {
            return new Rectangle((node.Level - 1) * IndentWidth, row.Y, IndentWidth, row.Height);
        }

        /// <summary>
        /// Lays out each column's node controls left to right, the first column indented by
        /// level. When a column is too narrow, the first text that trims gives up the room; the
        /// last control of a column reaches the column's right edge.
        /// </summary>
        private List<Cell> LayoutRow(TreeNodeAdv node, Rectangle row, Graphics g)
        {
            List<Cell> cells = new List<Cell>();
            int x = 0;
            foreach (TreeColumn column in Columns)
            {
                int left = x + (column == Columns[0] ? node.Level * IndentWidth : 0);
                int right = x + column.Width;
                x = right;
                List<Cell> columnCells = new List<Cell>();
                List<int> widths = new List<int>();
                int total = 0;
                foreach (NodeControl control in NodeControls)
                {
                    if (control.ParentColumn != column)
                        continue;
                    Cell cell = new Cell();
                    cell.Control = control;
                    cell.Args = control.Prepare(node);
                    cell.ColumnRight = right;
                    columnCells.Add(cell);
                    widths.Add(control.MeasureWidth(node, g, cell.Args));
                    total += widths[widths.Count - 1];
                }
                int overflow = total - (right - left);
                for (int i = 0; i < columnCells.Count && overflow > 0; i++)
                {
                    NodeTextBox textBox = columnCells[i].Control as NodeTextBox;
                    if (textBox != null && textBox.Trimming != StringTrimming.None)
                    {
                        int cut = Math.Min(overflow, widths[i]);
                        widths[i] -= cut;
                        overflow -= cut;
                    }
                }
                int cursor = left;
                for (int i = 0; i < columnCells.Count; i++)
                {
                    int width = i == columnCells.Count - 1 ? right - cursor : Math.Min(widths[i], right - cursor);
                    columnCells[i].Bounds = new Rectangle(cursor, row.Y, Math.Max(0, width), row.Height);
                    cursor += Math.Max(0, width);
                }
                cells.AddRange(columnCells);
            }
            return cells;
        }

        /// <summary>
        /// The row and the node control under a point, if any.
        /// </summary>
        private TreeNodeAdv HitTest(Point point, out Cell hit)
        {
            hit = null;
            TreeNodeAdv node = GetNodeAt(point);
            if (node != null)
            {
                using (Graphics g = CreateGraphics())
                {
                    foreach (Cell cell in LayoutRow(node, GetRowBounds(node), g))
                    {
                        if (cell.Bounds.Contains(point))
                            hit = cell;
                    }
                }
            }
            return node;
        }
        #endregion

        #region Painting
        protected override void OnPaint(PaintEventArgs e)
        {
            UpdateScrollBar();
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            int width = ClientSize.Width - (_scrollBar.Visible ? _scrollBar.Width : 0);
            foreach (KeyValuePair<TreeNodeAdv, Rectangle> row in Rows())
            {
                Rectangle bounds = row.Value;
                if (bounds.Bottom < HeaderHeight)
                    continue;
                if (bounds.Top > ClientSize.Height)
                    break;
                TreeNodeAdv node = row.Key;
                if (node.IsSelected)
                {
                    using (Brush brush = new SolidBrush(SelectionColor))
                        g.FillRectangle(brush, FullRowSelect || Columns.Count == 0 ? bounds
                            : new Rectangle(0, bounds.Y, Columns[0].Width, bounds.Height));
                }
                if (node._children.Count > 0)
                    DrawGlyph(g, node, GetGlyphBounds(node, bounds));
                foreach (Cell cell in LayoutRow(node, bounds, g))
                {
                    g.SetClip(cell.Bounds);
                    cell.Control.Draw(node, g, cell.Bounds, cell.Args);
                    g.ResetClip();
                }
                // Only Horizontal draws a line in this stub; in Aga.Controls, Vertical draws lines
                // between the columns and HorizontalAndVertical draws both.
                if (GridLineStyle == GridLineStyle.Horizontal)
                {
                    using (Pen pen = new Pen(LineColor))
                        g.DrawLine(pen, 0, bounds.Bottom - 1, width, bounds.Bottom - 1);
                }
                if (DropPosition.Node == node)
                    DrawDropMark(g, bounds);
            }
            if (UseColumns)
                DrawHeader(g, width);
            base.OnPaint(e);
        }

        private void DrawGlyph(Graphics g, TreeNodeAdv node, Rectangle bounds)
        {
            Rectangle box = new Rectangle(bounds.X + (bounds.Width - 9) / 2, bounds.Y + (bounds.Height - 9) / 2, 8, 8);
            g.FillRectangle(Brushes.White, box);
            g.DrawRectangle(Pens.Gray, box);
            int middle = box.Y + 4;
            g.DrawLine(Pens.Black, box.X + 2, middle, box.Right - 2, middle);
            if (!node.IsExpanded)
                g.DrawLine(Pens.Black, box.X + 4, box.Y + 2, box.X + 4, box.Bottom - 2);
        }

        private void DrawDropMark(Graphics g, Rectangle bounds)
        {
            using (Pen pen = new Pen(DragDropMarkColor, DragDropMarkWidth))
            {
                if (DropPosition.Position == NodePosition.Inside)
                    g.DrawRectangle(pen, bounds.X + 1, bounds.Y + 1, bounds.Width - 3, bounds.Height - 3);
                else if (DropPosition.Position == NodePosition.Before)
                    g.DrawLine(pen, bounds.X, bounds.Y + 1, bounds.Right, bounds.Y + 1);
                else
                    g.DrawLine(pen, bounds.X, bounds.Bottom - 1, bounds.Right, bounds.Bottom - 1);
            }
        }

        /// <summary>
        /// The header in this stub is only drawn: its columns cannot be resized or clicked, unlike
        /// Aga.Controls, where dragging a header edge resizes the column.
        /// </summary>
        private void DrawHeader(Graphics g, int width)
        {
            g.FillRectangle(SystemBrushes.Control, 0, 0, width, ColumnHeaderHeight);
            int x = 0;
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            {
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;
                foreach (TreeColumn column in Columns)
                {
                    g.DrawString(column.Header, Font, SystemBrushes.ControlText,
                        new Rectangle(x + 4, 0, column.Width - 8, ColumnHeaderHeight), format);
                    x += column.Width;
                    g.DrawLine(SystemPens.ControlDark, x - 1, 2, x - 1, ColumnHeaderHeight - 3);
                }
            }
            g.DrawLine(SystemPens.ControlDark, 0, ColumnHeaderHeight - 1, width, ColumnHeaderHeight - 1);
        }
        #endregion

        #region Mouse and keyboard
        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            _pendingClick = null;
            _dragReady = false;
            TreeNodeAdv node = GetNodeAt(e.Location);
            if (node == null)
            {
                if (e.Y >= HeaderHeight)
                    SelectedNode = null;
            }
            else if (e.Button == MouseButtons.Left && node._children.Count > 0
                && GetGlyphBounds(node, GetRowBounds(node)).Contains(e.Location))
            {
                if (e.Clicks == 1)
                    node.IsExpanded = !node.IsExpanded;
            }
            else if (e.Button == MouseButtons.Left)
            {
                // MultiSameParent gets no Ctrl or Shift selection in this stub; Aga.Controls
                // allows both in that mode among nodes of one parent.
                bool multi = SelectionMode == TreeSelectionMode.Multi;
                if (multi && (ModifierKeys & Keys.Control) != 0)
                {
                    node.IsSelected = !node.IsSelected;
                    _anchor = node;
                }
                else if (multi && (ModifierKeys & Keys.Shift) != 0 && _anchor != null && _anchor.IsAttached)
                {
                    SelectRange(_anchor, node);
                }
                else
                {
                    // A press on a selected row keeps the selection, so several rows can be
                    // dragged; the release selects the row alone.
                    if (node.IsSelected)
                        _pendingClick = node;
                    else
                        SelectOnly(node);
                    _dragReady = true;
                    _dragStart = e.Location;
                }
            }
            else if (e.Button == MouseButtons.Right && !node.IsSelected)
            {
                SelectOnly(node);
            }
            base.OnMouseDown(e);
        }

        private void SelectRange(TreeNodeAdv from, TreeNodeAdv to)
        {
            List<TreeNodeAdv> rows = VisibleRows();
            int start = rows.IndexOf(from), end = rows.IndexOf(to);
            if (start < 0 || end < 0)
                return;
            _selection.Clear();
            for (int i = Math.Min(start, end); i <= Math.Max(start, end); i++)
                _selection.Add(rows[i]);
            _selection.Remove(to);
            _selection.Add(to);
            Repaint();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (_pendingClick != null && _pendingClick.IsAttached)
                SelectOnly(_pendingClick);
            _pendingClick = null;
            _dragReady = false;
            base.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            Size drag = SystemInformation.DragSize;
            if (_dragReady && e.Button == MouseButtons.Left
                && (Math.Abs(e.X - _dragStart.X) > drag.Width || Math.Abs(e.Y - _dragStart.Y) > drag.Height))
            {
                _dragReady = false;
                _pendingClick = null;
                ReadOnlyCollection<TreeNodeAdv> selected = SelectedNodes;
                TreeNodeAdv[] nodes = new TreeNodeAdv[selected.Count];
                selected.CopyTo(nodes, 0);
                if (nodes.Length > 0 && ItemDrag != null)
                    ItemDrag(this, new ItemDragEventArgs(MouseButtons.Left, nodes));
                DropPosition = new DropPosition();
                Repaint();
            }
            else if (e.Button == MouseButtons.None)
            {
                UpdateToolTip(e.Location);
            }
            base.OnMouseMove(e);
        }

        /// <summary>
        /// A click on a node control is passed to that control before the tree's own MouseClick.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            Cell cell;
            TreeNodeAdv node = HitTest(e.Location, out cell);
            if (cell != null)
                cell.Control.RaiseMouseClick(new TreeNodeAdvMouseEventArgs(e, node));
            base.OnMouseClick(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            Cell cell;
            TreeNodeAdv node = HitTest(e.Location, out cell);
            if (cell != null)
            {
                cell.Control.RaiseMouseDoubleClick(new TreeNodeAdvMouseEventArgs(e, node));
                NodeTextBox textBox = cell.Control as NodeTextBox;
                if (textBox != null && textBox.EditEnabled && e.Button == MouseButtons.Left)
                    textBox.BeginEdit();
            }
            base.OnMouseDoubleClick(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Up and Down move the selection, Left collapses or goes to the parent, Right expands, F2
        /// edits the current node's text.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            List<TreeNodeAdv> rows = VisibleRows();
            TreeNodeAdv current = CurrentNode;
            int index = rows.IndexOf(current);
            // Home, End, Page Up and Page Down do nothing in this stub, and Shift with an arrow
            // does not extend the selection; Aga.Controls handles these keys.
            switch (e.KeyCode)
            {
                case Keys.Up:
                    if (index > 0)
                        SelectOnly(rows[index - 1]);
                    break;
                case Keys.Down:
                    if (index < rows.Count - 1)
                        SelectOnly(rows[index + 1]);
                    break;
                case Keys.Left:
                    if (current != null && current.IsExpanded && current._children.Count > 0)
                        current.IsExpanded = false;
                    else if (current != null && current.Parent != null && current.Parent != _root)
                        SelectOnly(current.Parent);
                    break;
                case Keys.Right:
                    if (current != null)
                        current.Expand();
                    break;
                case Keys.F2:
                    foreach (NodeControl control in NodeControls)
                    {
                        NodeTextBox textBox = control as NodeTextBox;
                        if (textBox != null && textBox.EditEnabled)
                        {
                            textBox.BeginEdit();
                            break;
                        }
                    }
                    break;
            }
            base.OnKeyDown(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _toolTipText = null;
            _toolTip.Hide(this);
            base.OnMouseLeave(e);
        }

        private void UpdateToolTip(Point point)
        {
            string text = null;
            Cell cell = null;
            TreeNodeAdv node = ShowNodeToolTips ? HitTest(point, out cell) : null;
            if (node != null && cell != null && cell.Control is NodeTextBox)
            {
                IToolTipProvider provider = ((NodeTextBox)cell.Control).ToolTipProvider ?? DefaultToolTipProvider;
                if (provider != null)
                    text = provider.GetToolTip(node, cell.Control);
            }
            if (text != _toolTipText)
            {
                _toolTipText = text;
                _toolTip.Hide(this);
                if (text != null)
                    _toolTip.Show(text, this, point.X, point.Y + 20, 5000);
            }
        }
        #endregion

        #region Editing
        internal void BeginEdit(NodeTextBox control)
        {
            EndEdit(true);
            TreeNodeAdv node = CurrentNode;
            if (node == null || !control.EditEnabled)
                return;
            ScrollTo(node);
            Rectangle row = GetRowBounds(node);
            if (row.IsEmpty)
                return;
            using (Graphics g = CreateGraphics())
            {
                foreach (Cell cell in LayoutRow(node, row, g))
                {
                    if (cell.Control != control)
                        continue;
                    _editControl = control;
                    _editNode = node;
                    _editor.Font = cell.Args.Font;
                    _editor.Text = control.GetText(node);
                    _editor.Bounds = new Rectangle(cell.Bounds.X + control.LeftMargin, row.Y + Math.Max(0, (row.Height - _editor.Height) / 2),
                        Math.Max(50, cell.ColumnRight - cell.Bounds.X - control.LeftMargin), _editor.Height);
                    _editor.Visible = true;
                    _editor.Focus();
                    _editor.SelectAll();
                    return;
                }
            }
        }

        internal void EndEdit(NodeTextBox control, bool applyChanges)
        {
            if (_editControl == control)
                EndEdit(applyChanges);
        }

        /// <summary>
        /// Closes the edit box; with applyChanges a changed text goes to the node.
        /// </summary>
        private void EndEdit(bool applyChanges)
        {
            if (_editNode == null)
                return;
            TreeNodeAdv node = _editNode;
            NodeTextBox control = _editControl;
            _editNode = null;
            _editControl = null;
            bool hadFocus = _editor.Focused;
            _editor.Visible = false;
            if (hadFocus)
                Focus();
            if (applyChanges && node.IsAttached)
                control.ApplyLabel(node, _editor.Text);
        }

        private void _editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
            {
                EndEdit(e.KeyCode == Keys.Enter);
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }
        #endregion

        #region Drag and drop
        /// <summary>
        /// The upper quarter of a row drops before it, the lower quarter after it, the rest inside.
        /// </summary>
        private void UpdateDropPosition(DragEventArgs e)
        {
            Point point = PointToClient(new Point(e.X, e.Y));
            DropPosition position = new DropPosition();
            position.Node = GetNodeAt(point);
            if (position.Node != null)
            {
                Rectangle row = GetRowBounds(position.Node);
                int offset = point.Y - row.Y;
                if (offset < row.Height / 4)
                    position.Position = NodePosition.Before;
                else if (offset >= row.Height - row.Height / 4)
                    position.Position = NodePosition.After;
                else
                    position.Position = NodePosition.Inside;
            }
            DropPosition = position;
            Repaint();
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            UpdateDropPosition(e);
            e.Effect = DropPosition.Node == null ? DragDropEffects.None : e.AllowedEffect & DragDropEffects.Move;
        }

        protected override void OnDragLeave(EventArgs e)
        {
            DropPosition = new DropPosition();
            Repaint();
            base.OnDragLeave(e);
        }

        /// <summary>
        /// The program's DragDrop handler runs only over a row, reading DropPosition.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs e)
        {
            UpdateDropPosition(e);
            if (DropPosition.Node != null)
                base.OnDragDrop(e);
            DropPosition = new DropPosition();
            Repaint();
        }
        #endregion

        /// <summary>
        /// A collection that hands each added item to the tree.
        /// </summary>
        private class OwnedCollection<T> : Collection<T>
        {
            private Action<T> _attach;

            public OwnedCollection(Action<T> attach)
            {
                _attach = attach;
            }

            protected override void InsertItem(int index, T item)
            {
                base.InsertItem(index, item);
                _attach(item);
            }
        }
    }
}
