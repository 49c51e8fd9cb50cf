/*
 * Shows a status-strip label with an icon and the number of nodes that need attention, hidden when
 * there are none. The alert list is built once in the constructor by SetAlerts by scanning every
 * node in the tree. Clicking the label, or calling ForceClick while it is visible, opens an
 * AlertDisplay for that list, or focuses the one already open; its Disposed event clears the
 * reference so the next click opens a new window. Hovering switches the owning form's cursor to a
 * hand.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Aga.Controls.Tree;
using System.Collections;

namespace Todo
{
    public class AlertIcon : ToolStripLabel
    {
        #region Private Variables
        private System.ComponentModel.IContainer components;
        private TreeViewAdv _viewTree;
        private ArrayList _alerts;
        /// <summary>
        /// Null while no alert window is open.
        /// </summary>
        private AlertDisplay _alertDisplay;
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Private Methods
        private void InitializeComponent()
        {
            this.Margin = new System.Windows.Forms.Padding(0, 1, 5, 2);
        }
        #endregion

        #region Constructors
        public AlertIcon(TreeViewAdv viewTree, Image img)
            : base()
        {
            InitializeComponent();
            _viewTree = viewTree;

            this.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.Visible = false;
            this.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.Image = img;
            
            _alerts = new ArrayList();
            this.Click += new EventHandler(AlertIcon_Click);
            _alertDisplay = null;

            // SetAlerts is private and called only here, so the count and visibility stay as
            // computed at construction.
            SetAlerts();

            // The leading space separates the count from the icon.
            this.Text = " " + _alerts.Count.ToString();
            this.MouseEnter += new EventHandler(AlertIcon_MouseEnter);
            this.MouseLeave += new EventHandler(AlertIcon_MouseLeave);
        }
        #endregion

        #region Events
        void AlertIcon_MouseLeave(object sender, EventArgs e)
        {
            // The cursor is set on the form that owns the strip, not on the label.
            this.Parent.FindForm().Cursor = Cursors.Default;
        }

        void AlertIcon_MouseEnter(object sender, EventArgs e)
        {
            this.Parent.FindForm().Cursor = Cursors.Hand;
        }

        void _alertDisplay_Disposed(object sender, EventArgs e)
        {
            _alertDisplay = null;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Does nothing while the label is hidden, which is the case when there are no alerts.
        /// </summary>
        public void ForceClick()
        {
            if (this.Visible)
            {
                AlertIcon_Click(this, new EventArgs());
            }
        }

        void AlertIcon_Click(object sender, EventArgs e)
        {
            if (_alertDisplay == null)
            {
                Todo todo = (Todo)this.Parent.FindForm();
                _alertDisplay = new AlertDisplay(_alerts, todo);
                _alertDisplay.Show();
                // Clearing the reference on dispose lets a later click create a new window instead
                // of focusing a closed one.
                _alertDisplay.Disposed += new EventHandler(_alertDisplay_Disposed);
            }
            else
            {
                _alertDisplay.Focus();
            }
        }

        private void SetAlerts()
        {
            _alerts = new ArrayList();
            foreach (TreeNodeAdv node in _viewTree.AllNodes)
            {
                Node n = (Node)node.Tag;
                // && binds tighter than ||, so a node qualifies when it has a due date of today or
                // earlier, or when it begins today and AlertTodaysActions is on; e.g. a node due
                // yesterday qualifies, but one with no due date (MinValue) beginning today does
                // not if that setting is off.
                if (n.DueDate.Date <= DateTime.Today.Date && n.DueDate != DateTime.MinValue ||
                    n.BeginDate.Date == DateTime.Today.Date && Utility.Settings.AlertTodaysActions)
                {
                    // Current and Waiting nodes always raise an alert; Someday and Done ones only
                    // with CreateExtraAlerts.
                    if (n.Status == NodeStatus.Current || n.Status == NodeStatus.Waiting || 
                        (Utility.Settings.CreateExtraAlerts && (n.Status == NodeStatus.Someday || n.Status == NodeStatus.Done)))
                    {
                        _alerts.Add(new Alert(node));
                    }
                }
            }

            this.Visible = _alerts.Count > 0;
        }
        #endregion
    }
}
