// Stand-in for the Aga.Controls tree-grid library, which no registry here serves. Written from
// what the Todo program calls: the controls that draw one value of a row.
using System;
using System.Drawing;
using System.Reflection;

namespace Aga.Controls.Tree.NodeControls
{
    /// <summary>
    /// Shows the property DataPropertyName of a node's tag, in its ParentColumn.
    /// </summary>
    public abstract class NodeControl
    {
        protected NodeControl()
        {
            VerticalAlign = VerticalAlignment.Center;
        }

        public TreeViewAdv Parent { get; set; }
        public TreeColumn ParentColumn { get; set; }
        public int LeftMargin { get; set; }
        public VerticalAlignment VerticalAlign { get; set; }
        public string DataPropertyName { get; set; }

        public event EventHandler<TreeNodeAdvMouseEventArgs> OnMouseClick;
        public event EventHandler<TreeNodeAdvMouseEventArgs> OnMouseDoubleClick;

        internal void RaiseMouseClick(TreeNodeAdvMouseEventArgs e)
        {
            if (OnMouseClick != null)
                OnMouseClick(this, e);
        }

        internal void RaiseMouseDoubleClick(TreeNodeAdvMouseEventArgs e)
        {
            if (OnMouseDoubleClick != null)
                OnMouseDoubleClick(this, e);
        }

        private PropertyInfo GetProperty(TreeNodeAdv node)
        {
            if (node.Tag == null || string.IsNullOrEmpty(DataPropertyName))
                return null;
            return node.Tag.GetType().GetProperty(DataPropertyName);
        }

        internal object GetValue(TreeNodeAdv node)
        {
            PropertyInfo property = GetProperty(node);
            return property == null ? null : property.GetValue(node.Tag, null);
        }

        internal void SetValue(TreeNodeAdv node, object value)
        {
            PropertyInfo property = GetProperty(node);
            if (property != null)
                property.SetValue(node.Tag, value, null);
        }

        /// <summary>
        /// Called once per row before measuring and drawing; text controls raise DrawText here.
        /// </summary>
        internal virtual DrawEventArgs Prepare(TreeNodeAdv node)
        {
            return null;
        }

        internal abstract int MeasureWidth(TreeNodeAdv node, Graphics g, DrawEventArgs args);
        internal abstract void Draw(TreeNodeAdv node, Graphics g, Rectangle bounds, DrawEventArgs args);
    }

    public class NodeIcon : NodeControl
    {
        internal override int MeasureWidth(TreeNodeAdv node, Graphics g, DrawEventArgs args)
        {
            Image image = GetValue(node) as Image;
            return LeftMargin + (image == null ? 16 : image.Width);
        }

        internal override void Draw(TreeNodeAdv node, Graphics g, Rectangle bounds, DrawEventArgs args)
        {
            Image image = GetValue(node) as Image;
            if (image == null)
                return;
            int y = bounds.Y + (bounds.Height - image.Height) / 2;
            if (VerticalAlign == VerticalAlignment.Top)
                y = bounds.Y;
            else if (VerticalAlign == VerticalAlignment.Bottom)
                y = bounds.Bottom - image.Height;
            g.DrawImage(image, bounds.X + LeftMargin, y, image.Width, image.Height);
        }
    }

    public class NodeTextBox : NodeControl
    {
        public NodeTextBox()
        {
            EditEnabled = true;
        }

        public bool EditEnabled { get; set; }
        public bool IsTags { get; set; }
        public bool IsDate { get; set; }
        public bool IsDueDate { get; set; }
        /// <summary>
        /// Stored but never read in this stub; in Aga.Controls it shows the full text as a tooltip
        /// when the cell cuts it off.
        /// </summary>
        public bool DisplayHiddenContentInToolTip { get; set; }
        public IToolTipProvider ToolTipProvider { get; set; }
        public StringTrimming Trimming { get; set; }

        public event EventHandler<DrawEventArgs> DrawText;
        public event EventHandler<LabelChangedEventArgs> LabelChanging;

        /// <summary>
        /// Opens the edit box over this control's cell of the current (last selected) node.
        /// </summary>
        public void BeginEdit()
        {
            if (Parent != null)
                Parent.BeginEdit(this);
        }

        public void EndEdit(bool applyChanges)
        {
            if (Parent != null)
                Parent.EndEdit(this, applyChanges);
        }

        internal string GetText(TreeNodeAdv node)
        {
            object value = GetValue(node);
            return value == null ? "" : value.ToString();
        }

        /// <summary>
        /// A changed text raises LabelChanging with both texts, then goes into the tag's property.
        /// </summary>
        internal void ApplyLabel(TreeNodeAdv node, string text)
        {
            string oldText = GetText(node);
            if (text == oldText)
                return;
            if (LabelChanging != null)
                LabelChanging(this, new LabelChangedEventArgs(node, oldText, text));
            SetValue(node, text);
        }

        internal override DrawEventArgs Prepare(TreeNodeAdv node)
        {
            DrawEventArgs args = new DrawEventArgs(node, Parent.Font, Parent.ForeColor);
            if (DrawText != null)
                DrawText(this, args);
            return args;
        }

        private StringFormat CreateFormat()
        {
            StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
            format.Trimming = Trimming;
            format.LineAlignment = VerticalAlign == VerticalAlignment.Top ? StringAlignment.Near
                : VerticalAlign == VerticalAlignment.Bottom ? StringAlignment.Far : StringAlignment.Center;
            return format;
        }

        internal override int MeasureWidth(TreeNodeAdv node, Graphics g, DrawEventArgs args)
        {
            string text = GetText(node);
            if (text.Length == 0)
                return LeftMargin;
            using (StringFormat format = CreateFormat())
                return LeftMargin + (int)Math.Ceiling(g.MeasureString(text, args.Font, PointF.Empty, format).Width) + 2;
        }

        internal override void Draw(TreeNodeAdv node, Graphics g, Rectangle bounds, DrawEventArgs args)
        {
            if (args.BackgroundBrush != null)
                g.FillRectangle(args.BackgroundBrush, bounds);
            Rectangle textBounds = new Rectangle(bounds.X + LeftMargin, bounds.Y, bounds.Width - LeftMargin, bounds.Height);
            using (StringFormat format = CreateFormat())
            using (Brush brush = new SolidBrush(args.TextColor))
                g.DrawString(GetText(node), args.Font, brush, textBounds, format);
        }
    }

    /// <summary>
    /// Raised before a text cell is drawn; the handler may change the font, the text colour and
    /// the brush that fills the cell.
    /// </summary>
    public class DrawEventArgs : EventArgs
    {
        public DrawEventArgs(TreeNodeAdv node, Font font, Color textColor)
        {
            Node = node;
            Font = font;
            TextColor = textColor;
        }

        public TreeNodeAdv Node { get; private set; }
        public Font Font { get; set; }
        public Color TextColor { get; set; }
        public Brush BackgroundBrush { get; set; }
    }

    public class LabelChangedEventArgs : EventArgs
    {
        public LabelChangedEventArgs(TreeNodeAdv node, string oldLabel, string newLabel)
        {
            Node = node;
            OldLabel = oldLabel;
            NewLabel = newLabel;
        }

        public TreeNodeAdv Node { get; private set; }
        public string OldLabel { get; private set; }
        public string NewLabel { get; private set; }
    }
}
