using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace Todo
{
    /// <summary>
    /// One action of the tree model. Changing its children or a shown value tells the model at
    /// once, while the node hangs below the model's root.
    /// </summary>
    public class Node
    {
        #region Variables
        private Node _parent;
        private NodeCollection _nodes;
        /// <summary>
        /// Set on the model's root only.
        /// </summary>
        internal TreeModel _model;

        private String _text;
        private Image _image;
        private Int32 _status;
        private DateTime _beginDate = DateTime.MinValue;
        private DateTime _dueDate = DateTime.MinValue;
        private DateTime _completedDate = DateTime.MinValue;
        private String _tags = "";
        private Boolean _highlighted;
        #endregion

        #region Constructors
        public Node() : this("") { }

        public Node(String text) : this(text, NodeStatus.Current) { }

        public Node(String text, Int32 status)
        {
            _nodes = new NodeCollection(this);
            _text = text;
            _status = status;
        }
        #endregion

        #region Properties
        public String Text
        {
            get { return _text; }
            set { _text = value; NotifyChanged(); }
        }

        public Image Image
        {
            get { return _image; }
            set { _image = value; NotifyChanged(); }
        }

        public Int32 Status
        {
            get { return _status; }
            set { _status = value; NotifyChanged(); }
        }

        public DateTime BeginDate
        {
            get { return _beginDate; }
            set { _beginDate = value; NotifyChanged(); }
        }

        public DateTime DueDate
        {
            get { return _dueDate; }
            set { _dueDate = value; NotifyChanged(); }
        }

        /// <summary>
        /// MinValue while the action is not done.
        /// </summary>
        public DateTime CompletedDate
        {
            get { return _completedDate; }
            set { _completedDate = value; }
        }

        /// <summary>
        /// The tag names wrapped in commas, e.g. ",a,b,"; empty when there are none.
        /// </summary>
        public String Tags
        {
            get { return _tags; }
            set { _tags = value; NotifyChanged(); }
        }

        /// <summary>
        /// The tags for the tag column, e.g. "a, b".
        /// </summary>
        public String TagsDisplay
        {
            get { return String.Join(", ", _tags.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)); }
        }

        public String BeginDateFormatted
        {
            get { return FormatDate(_beginDate); }
        }

        public String DueDateFormatted
        {
            get { return FormatDate(_dueDate); }
        }

        /// <summary>
        /// A due date is set and lies before today.
        /// </summary>
        public Boolean Overdue
        {
            get { return _dueDate != DateTime.MinValue && _dueDate.Date < DateTime.Today; }
        }

        public Boolean Highlighted
        {
            get { return _highlighted; }
            set { _highlighted = value; NotifyChanged(); }
        }

        public Boolean Filtered { get; set; }

        public Int32 Height { get; set; }

        /// <summary>
        /// Setting it moves the node: null detaches it, another node appends it to its children.
        /// </summary>
        public Node Parent
        {
            get { return _parent; }
            set
            {
                if (value == _parent)
                    return;
                if (_parent != null)
                    _parent.Nodes.Remove(this);
                if (value != null)
                    value.Nodes.Add(this);
            }
        }

        public Collection<Node> Nodes
        {
            get { return _nodes; }
        }

        public Int32 Index
        {
            get { return _parent == null ? -1 : _parent._nodes.IndexOf(this); }
        }

        /// <summary>
        /// The next sibling, or null for the last child.
        /// </summary>
        public Node NextNode
        {
            get
            {
                Int32 index = Index;
                if (index < 0 || index + 1 >= _parent._nodes.Count)
                    return null;
                return _parent._nodes[index + 1];
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// True when node lies below this one.
        /// </summary>
        public Boolean Contains(Node node)
        {
            for (Node parent = node == null ? null : node._parent; parent != null; parent = parent._parent)
            {
                if (parent == this)
                    return true;
            }
            return false;
        }
        #endregion

        #region Private Methods
        private static String FormatDate(DateTime date)
        {
            return date == DateTime.MinValue ? "" : date.ToShortDateString();
        }

        /// <summary>
        /// The model of the root this node hangs below, or null while it is detached.
        /// </summary>
        private TreeModel FindModel()
        {
            Node top = this;
            while (top._parent != null)
                top = top._parent;
            return top._model;
        }

        private void NotifyChanged()
        {
            TreeModel model = FindModel();
            if (model != null)
                model.OnNodesChanged(this);
        }

        private void NotifyStructureChanged()
        {
            TreeModel model = FindModel();
            if (model != null)
                model.OnStructureChanged(this);
        }
        #endregion

        /// <summary>
        /// The children of a node: adding or inserting a node takes it from its old parent and
        /// sets its Parent.
        /// </summary>
        private class NodeCollection : Collection<Node>
        {
            private Node _owner;

            public NodeCollection(Node owner)
            {
                _owner = owner;
            }

            protected override void InsertItem(Int32 index, Node item)
            {
                if (item._parent != null)
                {
                    Int32 oldIndex = item._parent._nodes.IndexOf(item);
                    if (item._parent == _owner && oldIndex < index)
                        index--;
                    item._parent._nodes.RemoveAt(oldIndex);
                }
                base.InsertItem(index, item);
                item._parent = _owner;
                _owner.NotifyStructureChanged();
            }

            protected override void RemoveItem(Int32 index)
            {
                this[index]._parent = null;
                base.RemoveItem(index);
                _owner.NotifyStructureChanged();
            }
        }
    }
}
