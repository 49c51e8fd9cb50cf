namespace Todo {
    partial class Todo {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Todo));
            this.iconMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.nextActionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.actionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.onHoldToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.doneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.somedayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rightClickMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.newNoteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newSubnoteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteActionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.editTagsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._systemTrayIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.toolBar = new System.Windows.Forms.ToolStrip();
            this._fileStrip = new System.Windows.Forms.ToolStripDropDownButton();
            this.saveToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this._comboBoxDateFilter = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this._comboboxActionFilter = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this._textboxFind = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this._editStrip = new System.Windows.Forms.ToolStripDropDownButton();
            this.undoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.redoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._tagBar = new System.Windows.Forms.ToolStrip();
            this.viewTree = new Aga.Controls.Tree.TreeViewAdv();
            this._columnAction = new Aga.Controls.Tree.TreeColumn();
            this._columnBeginDate = new Aga.Controls.Tree.TreeColumn();
            this._columnDueDate = new Aga.Controls.Tree.TreeColumn();
            this.systemTrayRightClick = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.systemTrayRightClickOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.systemTrayRightClickExit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.donateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.iconMenu.SuspendLayout();
            this.rightClickMenu.SuspendLayout();
            this.toolBar.SuspendLayout();
            this.systemTrayRightClick.SuspendLayout();
            this.SuspendLayout();
            // 
            // iconMenu
            // 
            this.iconMenu.ImageScalingSize = new System.Drawing.Size(16, 12);
            this.iconMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.nextActionToolStripMenuItem,
            this.actionToolStripMenuItem,
            this.onHoldToolStripMenuItem,
            this.doneToolStripMenuItem,
            this.somedayToolStripMenuItem});
            this.iconMenu.Name = "iconMenu";
            this.iconMenu.Size = new System.Drawing.Size(155, 114);
            // 
            // nextActionToolStripMenuItem
            // 
            this.nextActionToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.nextActionToolStripMenuItem.Name = "nextActionToolStripMenuItem";
            this.nextActionToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.nextActionToolStripMenuItem.Text = "Next Action";
            this.nextActionToolStripMenuItem.Click += new System.EventHandler(this.nextActionToolStripMenuItem_Click);
            // 
            // actionToolStripMenuItem
            // 
            this.actionToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.actionToolStripMenuItem.Name = "actionToolStripMenuItem";
            this.actionToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.actionToolStripMenuItem.Text = "Action";
            this.actionToolStripMenuItem.Click += new System.EventHandler(this.actionToolStripMenuItem_Click);
            // 
            // onHoldToolStripMenuItem
            // 
            this.onHoldToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.onHoldToolStripMenuItem.Name = "onHoldToolStripMenuItem";
            this.onHoldToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.onHoldToolStripMenuItem.Text = "On Hold";
            this.onHoldToolStripMenuItem.Click += new System.EventHandler(this.onHoldToolStripMenuItem_Click);
            // 
            // doneToolStripMenuItem
            // 
            this.doneToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.doneToolStripMenuItem.Name = "doneToolStripMenuItem";
            this.doneToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.doneToolStripMenuItem.Text = "Done";
            this.doneToolStripMenuItem.Click += new System.EventHandler(this.doneToolStripMenuItem_Click);
            // 
            // somedayToolStripMenuItem
            // 
            this.somedayToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.somedayToolStripMenuItem.Name = "somedayToolStripMenuItem";
            this.somedayToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.somedayToolStripMenuItem.Text = "Someday/Maybe";
            this.somedayToolStripMenuItem.Click += new System.EventHandler(this.somedayToolStripMenuItem_Click);
            // 
            // rightClickMenu
            // 
            this.rightClickMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newNoteToolStripMenuItem,
            this.newSubnoteToolStripMenuItem,
            this.toolStripSeparator2,
            this.editToolStripMenuItem,
            this.deleteActionToolStripMenuItem,
            this.toolStripSeparator1,
            this.editTagsToolStripMenuItem});
            this.rightClickMenu.Name = "rightClickMenu";
            this.rightClickMenu.ShowCheckMargin = true;
            this.rightClickMenu.ShowImageMargin = false;
            this.rightClickMenu.Size = new System.Drawing.Size(151, 126);
            // 
            // newNoteToolStripMenuItem
            // 
            this.newNoteToolStripMenuItem.Name = "newNoteToolStripMenuItem";
            this.newNoteToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.newNoteToolStripMenuItem.Text = "New Action";
            this.newNoteToolStripMenuItem.Click += new System.EventHandler(this.newNoteToolStripMenuItem_Click);
            // 
            // newSubnoteToolStripMenuItem
            // 
            this.newSubnoteToolStripMenuItem.Name = "newSubnoteToolStripMenuItem";
            this.newSubnoteToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.newSubnoteToolStripMenuItem.Text = "New Sub-Action";
            this.newSubnoteToolStripMenuItem.Click += new System.EventHandler(this.newSubnoteToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(147, 6);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.editToolStripMenuItem.Text = "Edit Action";
            this.editToolStripMenuItem.Click += new System.EventHandler(this.editToolStripMenuItem_Click);
            // 
            // deleteActionToolStripMenuItem
            // 
            this.deleteActionToolStripMenuItem.Name = "deleteActionToolStripMenuItem";
            this.deleteActionToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.deleteActionToolStripMenuItem.Text = "Delete Action";
            this.deleteActionToolStripMenuItem.Click += new System.EventHandler(this.deleteActionToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(147, 6);
            // 
            // editTagsToolStripMenuItem
            // 
            this.editTagsToolStripMenuItem.Name = "editTagsToolStripMenuItem";
            this.editTagsToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.editTagsToolStripMenuItem.Text = "Tags";
            // 
            // _systemTrayIcon
            // 
            this._systemTrayIcon.Text = "Todo";
            this._systemTrayIcon.Visible = true;
            // 
            // toolBar
            // 
            this.toolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._fileStrip,
            this._comboBoxDateFilter,
            this.toolStripSeparator4,
            this._comboboxActionFilter,
            this.toolStripSeparator3,
            this._textboxFind,
            this.toolStripLabel1,
            this._editStrip,
            this.toolStripDropDownButton1});
            this.toolBar.Location = new System.Drawing.Point(0, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.ShowItemToolTips = false;
            this.toolBar.Size = new System.Drawing.Size(784, 25);
            this.toolBar.TabIndex = 2;
            this.toolBar.Text = "toolStrip1";
            // 
            // _fileStrip
            // 
            this._fileStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._fileStrip.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem1,
            this.exitToolStripMenuItem1});
            this._fileStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._fileStrip.Margin = new System.Windows.Forms.Padding(0, 1, 5, 2);
            this._fileStrip.Name = "_fileStrip";
            this._fileStrip.ShowDropDownArrow = false;
            this._fileStrip.Size = new System.Drawing.Size(27, 22);
            this._fileStrip.Text = "File";
            // 
            // saveToolStripMenuItem1
            // 
            this.saveToolStripMenuItem1.Name = "saveToolStripMenuItem1";
            this.saveToolStripMenuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.saveToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.saveToolStripMenuItem1.Text = "Save";
            this.saveToolStripMenuItem1.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem1
            // 
            this.exitToolStripMenuItem1.Name = "exitToolStripMenuItem1";
            this.exitToolStripMenuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
            this.exitToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.exitToolStripMenuItem1.Text = "Exit";
            this.exitToolStripMenuItem1.Click += new System.EventHandler(this.exitToolStripMenuItem1_Click);
            // 
            // _comboBoxDateFilter
            // 
            this._comboBoxDateFilter.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this._comboBoxDateFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboBoxDateFilter.Items.AddRange(new object[] {
            "No Date Filter",
            "Overdue and Today",
            "Due Within 3 Days",
            "Due Within 7 Days",
            "Starts Within 3 Days",
            "Starts Within 7 Days"});
            this._comboBoxDateFilter.Name = "_comboBoxDateFilter";
            this._comboBoxDateFilter.Size = new System.Drawing.Size(130, 25);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // _comboboxActionFilter
            // 
            this._comboboxActionFilter.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this._comboboxActionFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboboxActionFilter.Items.AddRange(new object[] {
            "No Action Filter",
            "Next Actions",
            "Done Actions",
            "Actions + Next Actions",
            "Someday + On Hold"});
            this._comboboxActionFilter.Name = "_comboboxActionFilter";
            this._comboboxActionFilter.Size = new System.Drawing.Size(145, 25);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // _textboxFind
            // 
            this._textboxFind.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this._textboxFind.Name = "_textboxFind";
            this._textboxFind.Size = new System.Drawing.Size(100, 25);
            // Mono sizes a tool strip text box by its text, which would leave the empty box 0 wide.
            this._textboxFind.TextBox.MinimumSize = this._textboxFind.Size;
            this._textboxFind.KeyUp += new System.Windows.Forms.KeyEventHandler(this._textboxFind_KeyUp);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(27, 22);
            this.toolStripLabel1.Text = "Find";
            // 
            // _editStrip
            // 
            this._editStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._editStrip.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.undoToolStripMenuItem,
            this.redoToolStripMenuItem,
            this.toolStripSeparator5,
            this.optionsToolStripMenuItem});
            this._editStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._editStrip.Margin = new System.Windows.Forms.Padding(0, 1, 5, 2);
            this._editStrip.Name = "_editStrip";
            this._editStrip.ShowDropDownArrow = false;
            this._editStrip.Size = new System.Drawing.Size(29, 22);
            this._editStrip.Text = "Edit";
            // 
            // undoToolStripMenuItem
            // 
            this.undoToolStripMenuItem.Name = "undoToolStripMenuItem";
            this.undoToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.undoToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.undoToolStripMenuItem.Text = "Undo";
            this.undoToolStripMenuItem.Click += new System.EventHandler(this.undoToolStripMenuItem_Click);
            // 
            // redoToolStripMenuItem
            // 
            this.redoToolStripMenuItem.Name = "redoToolStripMenuItem";
            this.redoToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
            this.redoToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.redoToolStripMenuItem.Text = "Redo";
            this.redoToolStripMenuItem.Click += new System.EventHandler(this.redoToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(149, 6);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.optionsToolStripMenuItem.Text = "Options";
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
            // 
            // _tagBar
            // 
            this._tagBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._tagBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this._tagBar.Location = new System.Drawing.Point(0, 439);
            this._tagBar.Name = "_tagBar";
            this._tagBar.Size = new System.Drawing.Size(784, 25);
            this._tagBar.TabIndex = 3;
            this._tagBar.Text = "toolStrip1";
            // 
            // viewTree
            // 
            this.viewTree.AllowDrop = true;
            this.viewTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.viewTree.BackColor = System.Drawing.SystemColors.Window;
            this.viewTree.Columns.Add(this._columnAction);
            this.viewTree.Columns.Add(this._columnBeginDate);
            this.viewTree.Columns.Add(this._columnDueDate);
            this.viewTree.DefaultToolTipProvider = null;
            this.viewTree.DisplayDraggingNodes = true;
            this.viewTree.DragDropMarkColor = System.Drawing.Color.Black;
            this.viewTree.DragDropMarkWidth = 2F;
            this.viewTree.FullRowSelect = true;
            this.viewTree.GridLineStyle = Aga.Controls.Tree.GridLineStyle.Horizontal;
            this.viewTree.LineColor = System.Drawing.SystemColors.ControlDark;
            this.viewTree.Location = new System.Drawing.Point(0, 25);
            this.viewTree.Model = null;
            this.viewTree.Name = "viewTree";
            this.viewTree.RowHeight = 32;
            this.viewTree.SelectedNode = null;
            this.viewTree.SelectionMode = Aga.Controls.Tree.TreeSelectionMode.Multi;
            this.viewTree.ShowLines = false;
            this.viewTree.Size = new System.Drawing.Size(784, 413);
            this.viewTree.TabIndex = 1;
            this.viewTree.Text = "treeViewAdv1";
            this.viewTree.UseColumns = true;
            this.viewTree.DragEnter += new System.Windows.Forms.DragEventHandler(this.viewTree_DragEnter);
            this.viewTree.DragDrop += new System.Windows.Forms.DragEventHandler(this.viewTree_DragDrop);
            this.viewTree.KeyUp += new System.Windows.Forms.KeyEventHandler(this.treeView_KeyUp);
            this.viewTree.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.viewTree_ItemDrag);
            // 
            // _columnAction
            // 
            this._columnAction.Header = "Action";
            this._columnAction.SortOrder = System.Windows.Forms.SortOrder.None;
            this._columnAction.TooltipText = null;
            this._columnAction.Width = 523;
            // 
            // _columnBeginDate
            // 
            this._columnBeginDate.Header = "Start Date";
            this._columnBeginDate.SortOrder = System.Windows.Forms.SortOrder.None;
            this._columnBeginDate.TooltipText = null;
            this._columnBeginDate.Width = 120;
            // 
            // _columnDueDate
            // 
            this._columnDueDate.Header = "Due Date";
            this._columnDueDate.SortOrder = System.Windows.Forms.SortOrder.None;
            this._columnDueDate.TooltipText = null;
            this._columnDueDate.Width = 120;
            // 
            // systemTrayRightClick
            // 
            this.systemTrayRightClick.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.systemTrayRightClickOpen,
            this.systemTrayRightClickExit});
            this.systemTrayRightClick.Name = "systemTrayRightClick";
            this.systemTrayRightClick.Size = new System.Drawing.Size(128, 48);
            // 
            // systemTrayRightClickOpen
            // 
            this.systemTrayRightClickOpen.Name = "systemTrayRightClickOpen";
            this.systemTrayRightClickOpen.Size = new System.Drawing.Size(127, 22);
            this.systemTrayRightClickOpen.Text = "Open Todo";
            this.systemTrayRightClickOpen.Click += new System.EventHandler(this.systemTrayRightClickOpen_Click);
            // 
            // systemTrayRightClickExit
            // 
            this.systemTrayRightClickExit.Name = "systemTrayRightClickExit";
            this.systemTrayRightClickExit.Size = new System.Drawing.Size(127, 22);
            this.systemTrayRightClickExit.Text = "Exit Todo";
            this.systemTrayRightClickExit.Click += new System.EventHandler(this.systemTrayRightClickExit_Click);
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.donateToolStripMenuItem,
            this.toolStripSeparator6,
            this.aboutToolStripMenuItem});
            this.toolStripDropDownButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton1.Image")));
            this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.ShowDropDownArrow = false;
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(31, 22);
            this.toolStripDropDownButton1.Text = "Info";
            // 
            // donateToolStripMenuItem
            // 
            this.donateToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.donateToolStripMenuItem.Name = "donateToolStripMenuItem";
            this.donateToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.donateToolStripMenuItem.Text = "Donate";
            this.donateToolStripMenuItem.Click += new System.EventHandler(this.donateToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(149, 6);
            // 
            // Todo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 464);
            this.Controls.Add(this._tagBar);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.viewTree);
            this.Name = "Todo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Todo Freely";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Todo_FormClosing);
            this.iconMenu.ResumeLayout(false);
            this.rightClickMenu.ResumeLayout(false);
            this.toolBar.ResumeLayout(false);
            this.toolBar.PerformLayout();
            this.systemTrayRightClick.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip iconMenu;
        private System.Windows.Forms.ToolStripMenuItem nextActionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem actionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem onHoldToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem doneToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem somedayToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip rightClickMenu;
        private System.Windows.Forms.ToolStripMenuItem newNoteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newSubnoteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteActionToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private Aga.Controls.Tree.TreeColumn _columnAction;
        private Aga.Controls.Tree.TreeColumn _columnBeginDate;
        private Aga.Controls.Tree.TreeColumn _columnDueDate;
        private System.Windows.Forms.NotifyIcon _systemTrayIcon;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStrip toolBar;
        private System.Windows.Forms.ToolStripDropDownButton _fileStrip;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripTextBox _textboxFind;
        private System.Windows.Forms.ToolStripComboBox _comboBoxDateFilter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripComboBox _comboboxActionFilter;
        private System.Windows.Forms.ToolStripMenuItem editTagsToolStripMenuItem;
        private System.Windows.Forms.ToolStrip _tagBar;
        private System.Windows.Forms.ToolStripDropDownButton _editStrip;
        private System.Windows.Forms.ToolStripMenuItem undoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem redoToolStripMenuItem;
        internal Aga.Controls.Tree.TreeViewAdv viewTree;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip systemTrayRightClick;
        private System.Windows.Forms.ToolStripMenuItem systemTrayRightClickOpen;
        private System.Windows.Forms.ToolStripMenuItem systemTrayRightClickExit;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.ToolStripMenuItem donateToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
    }
}
