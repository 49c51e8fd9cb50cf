using System;
using System.Collections;
using System.Windows.Forms;
using Aga.Controls.Tree;

namespace Todo
{
    /// <summary>
    /// Lists the alerts, each action's text with its due or start date. View Action shows the
    /// chosen action in the main window.
    /// </summary>
    public class AlertDisplay : Form
    {
        private Todo _todo;
        private ListView _list;
        private Button _viewAction;

        public AlertDisplay(ArrayList alerts, Todo todo)
        {
            _todo = todo;
            Text = "Todo Alerts";
            Icon = Utility.Settings.TodoIcon;
            Font = Utility.Settings.CONTROLS_TEXT_FONT;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(420, 240);

            _list = new ListView();
            _list.View = View.Details;
            _list.FullRowSelect = true;
            _list.MultiSelect = false;
            _list.HideSelection = false;
            _list.Dock = DockStyle.Fill;
            _list.Columns.Add("Action", 280);
            _list.Columns.Add("Date", 120);
            foreach (Alert alert in alerts)
            {
                Node n = (Node)alert.Node.Tag;
                ListViewItem item = new ListViewItem(n.Text);
                // The due date made the alert when it is set and not later than today; otherwise
                // the action starts today.
                if (n.DueDate != DateTime.MinValue && n.DueDate.Date <= DateTime.Today)
                    item.SubItems.Add("Due " + n.DueDateFormatted);
                else
                    item.SubItems.Add("Starts " + n.BeginDateFormatted);
                item.Tag = alert;
                _list.Items.Add(item);
            }
            if (_list.Items.Count > 0)
                _list.Items[0].Selected = true;

            _viewAction = new Button();
            _viewAction.Text = "View Action";
            _viewAction.Dock = DockStyle.Bottom;
            _viewAction.Click += new EventHandler(_viewAction_Click);

            Controls.Add(_list);
            Controls.Add(_viewAction);
        }

        /// <summary>
        /// Expands the action's parents, scrolls to it and selects it.
        /// </summary>
        private void _viewAction_Click(object sender, EventArgs e)
        {
            if (_list.SelectedItems.Count == 0)
                return;
            TreeNodeAdv node = ((Alert)_list.SelectedItems[0].Tag).Node;
            node.ExpandParents();
            _todo.viewTree.ScrollTo(node);
            _todo.viewTree.SelectedNode = node;
            _todo.Activate();
        }
    }
}
