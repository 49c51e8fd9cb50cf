/*
 * Runs the main window of a tree-shaped action list. It loads a nested XML notes file into a
 * TreeModel shown by a multi-column TreeViewAdv, lets the user add, edit, move, retag, re-status,
 * date and delete actions, and writes the tree back on save. Most edits follow the same path: the
 * handler changes the Node objects, pushes a Command onto the undo stack through CommandPerformed,
 * and calls Changed to keep the dirty flag and the title star in step. Refilter applies the tag,
 * action, date and find filters by marking nodes Filtered or Highlighted, and SetHeight hides rows
 * by giving them height 0. Status is an integer from 1 to 5 (next action, action, on hold, done,
 * someday) that picks each row's icon and drives the action filter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using Utility;

namespace Todo {
    public partial class Todo : Form {
        #region variable list

        #region consts

        /// <summary>
        /// Text given to freshly created actions; internal, so other types in the assembly can read
        /// it.
        /// </summary>
        internal const string DEFAULT_NEW_ACTION_TEXT = "New Action.";
        /// <summary>
        /// Captions passed to the start and due date pickers when they open.
        /// </summary>
        private const string START_DATE_TEXT = "Choose Start Date";
        private const string DUE_DATE_TEXT = "Choose Due Date";

        #endregion

        #region private
        /// <summary>
        /// Backing model of viewTree. Every Node in it, at any depth, is one saved action, except
        /// the placeholder _noNode while Refilter has it attached.
        /// </summary>
        internal TreeModel _model;
        /// <summary>
        /// True while there are edits not yet written to disk; Changed keeps it and the '*' at the
        /// end of the window title in step.
        /// </summary>
        private bool _changed;
        /// <summary>
        /// Set while a date picker is open, so a second click on a date cell does not open another;
        /// pick_Disposed clears it.
        /// </summary>
        private bool _isPopped = false;

        #region private -> node textboxes

        /// <summary>
        /// Editable action text, bound to Node.Text in the Action column; undo and redo end any
        /// open edit on it before changing the tree.
        /// </summary>
        internal NodeTextBox _nodeTextBox;
        /// <summary>
        /// Read-only controls bound to TagsDisplay, BeginDateFormatted and DueDateFormatted; clicks
        /// on the two date cells open the pickers.
        /// </summary>
        private NodeTextBox _tagTextBox;
        private NodeTextBox _beginDate;
        private NodeTextBox _dueDate;

        #endregion

        #region private -> pickers
        
        /// <summary>
        /// The start or due date picker that is currently open; a new one is built on each open and
        /// disposed after a choice or when it loses focus.
        /// </summary>
        private NodeDateTimePicker _beginPick;
        private NodeDateTimePicker _duePick;

        #endregion
        
        #region private -> tags
        
        /// <summary>
        /// Distinct tag names collected while loading the file; LoadTags sorts them and builds the
        /// menu items and tag bar buttons from them.
        /// </summary>
        private ArrayList _tags;
        /// <summary>
        /// A mouse-down on a tag menu item clears this, so DropDown_Closing cancels the next close
        /// and the tags menu stays open; the cancel sets it back to true.
        /// </summary>
        private bool _tagsCloseBool = true;
        /// <summary>
        /// True while DropDown_Opening sets check states itself, so tagMenu_CheckedChanged ignores
        /// those changes and records no command.
        /// </summary>
        private bool _isEditingTags = false;
        /// <summary>
        /// Texts of the tag bar buttons that are pressed; a node passes the tag filter if it
        /// carries any one of them.
        /// </summary>
        private ArrayList _checkedTags = new ArrayList();
        
        #endregion

        #region private -> undo, redo, options
        /// <summary>
        /// Undo and redo histories. A new command clears redo, and the command on top of undo at
        /// save time is marked as the save point.
        /// </summary>
        private Stack<Command> _undo;
        private Stack<Command> _redo;
        private Options _options;
        #endregion

        #region private -> alert icon
        /// <summary>
        /// Alert control placed on the tag bar; it is built after the file loads, and OnLoaded may
        /// click it at startup.
        /// </summary>
        private AlertIcon _alertIcon;
        #endregion

        #region private -> old actions
        /// <summary>
        /// Scratch list that DeleteOldChildren fills with done actions old enough to purge.
        /// </summary>
        private ArrayList _doneOldActions;
        #endregion

        #region private -> images
        /// <summary>
        /// Images read from embedded resources; SetImage assigns the five status images, which the
        /// status menu also shows.
        /// </summary>
        private Image _alertIconImg;
        private Image action, next, done, hold, someday;
        #endregion

        #region private -> nodes
        /// <summary>
        /// Placeholder row that Refilter adds to the model when no action passes the filters and
        /// removes otherwise; WriteNotes skips it.
        /// </summary>
        private Node _noNode;

        #endregion

        #region private -> Demo
        /// <summary>
        /// Starts true, and each save resets it to whether the undo stack was empty at that moment;
        /// undoing back to an empty stack counts as clean only while it is true.
        /// </summary>
        private bool _neverSaved;

        #endregion
        #endregion
        #endregion

        /// <summary>
        /// Builds the window in a fixed order. Designer controls come first, then the node controls
        /// that draw each column. Images are loaded before the file so SetNodes can give every
        /// loaded node its icon. Tags are built from names gathered during loading. The alert icon
        /// and the optional purge of old done actions come last.
        /// </summary>
        public Todo() {
            InitializeComponent();
            _neverSaved = true;
            // 10 is only the starting capacity; Stack<T> grows as commands are pushed.
            _undo = new Stack<Command>(10);
            _redo = new Stack<Command>(10);
            _checkedTags = new ArrayList();
            _tags = new ArrayList(15);
            _isPopped = false;
            _changed = false;

            // Fonts for the toolbar and both context menus come from Settings rather than the
            // designer.
            toolBar.Font = Settings.CONTROLS_TEXT_FONT;
            iconMenu.Font = Settings.CONTROLS_TEXT_FONT;
            rightClickMenu.Font = Settings.CONTROLS_TEXT_FONT;
            _systemTrayIcon.Icon = Settings.TodoIcon;
            // Left clicks on the tray icon toggle the window, and the tray's right-click menu
            // offers open and exit.
            _systemTrayIcon.MouseClick += new MouseEventHandler(_systemTrayIcon_MouseClick);
            _systemTrayIcon.ContextMenuStrip = systemTrayRightClick;
            Resize += new EventHandler(Todo_Resize);
            FormClosed += new FormClosedEventHandler(Todo_FormClosed);
            Icon = Settings.TodoIcon;
            //testing tooltips
            viewTree.ShowNodeToolTips = true;
            // Both filters are set to index 0 before their SelectedIndexChanged handlers are
            // attached, so construction does not trigger Refilter.
            _comboBoxDateFilter.SelectedIndex = 0;
            _comboBoxDateFilter.SelectedIndexChanged += new
                EventHandler(_comboBoxDateFilter_SelectedIndexChanged);
            // Closing either filter drop-down returns focus to the tree; the date filter reuses
            // the action filter's handler for this.
            _comboBoxDateFilter.DropDownClosed += new EventHandler(_comboboxActionFilter_DropDownClosed);
            _comboboxActionFilter.SelectedIndex = 0;
            _comboboxActionFilter.SelectedIndexChanged += new EventHandler(_comboboxActionFilter_SelectedIndexChanged);
            _comboboxActionFilter.DropDownClosed += new EventHandler(_comboboxActionFilter_DropDownClosed);
            _model = new TreeModel();
            // The tree shows _model directly, so adding a Node to it or detaching one changes the
            // rows shown.
            viewTree.Model = _model;
            viewTree.MouseClick += new MouseEventHandler(viewTree_MouseClick);
            viewTree.MouseDoubleClick += new MouseEventHandler(viewTree_MouseDoubleClick);
            //Icon Control
            NodeIcon nodeIcon = new NodeIcon();
            nodeIcon.Parent = null;
            nodeIcon.LeftMargin = 5;
            nodeIcon.VerticalAlign = VerticalAlignment.Center;
            // Reads each Node's Image property, which SetImage sets from the status.
            nodeIcon.DataPropertyName = "Image";
            // Clicking the icon opens the status menu for the selection.
            nodeIcon.OnMouseClick += new EventHandler<TreeNodeAdvMouseEventArgs>(_nodeIcon_OnMouseClick);
            nodeIcon.ParentColumn = _columnAction;
            viewTree.NodeControls.Add(nodeIcon);
            //Text area
            _nodeTextBox = new NodeTextBox();
            _nodeTextBox.LeftMargin = 5;
            // All four text controls share _nodeTextBox_DrawText, which styles each cell by level,
            // status, selection, due date and find highlight.
            _nodeTextBox.DrawText += new EventHandler<DrawEventArgs>(_nodeTextBox_DrawText);
            _nodeTextBox.DataPropertyName = "Text";
            _nodeTextBox.ParentColumn = _columnAction;
            _nodeTextBox.DisplayHiddenContentInToolTip = true;
            _nodeTextBox.ToolTipProvider = new NodeToolTip();
            // LabelChanging records each finished text edit as an undoable command.
            _nodeTextBox.LabelChanging += new EventHandler<LabelChangedEventArgs>(_nodeTextBox_LabelChanging);
            _nodeTextBox.Trimming = StringTrimming.EllipsisCharacter;
            viewTree.NodeControls.Add(_nodeTextBox);

            //Tags
            _tagTextBox = new NodeTextBox();
            _tagTextBox.LeftMargin = 0;
            _tagTextBox.DataPropertyName = "TagsDisplay";
            _tagTextBox.ParentColumn = _columnAction;
            // Tags are not edited in place; a double-click on them starts editing the action text
            // instead.
            _tagTextBox.EditEnabled = false;
            _tagTextBox.IsTags = true;
            _tagTextBox.DrawText += new EventHandler<DrawEventArgs>(_nodeTextBox_DrawText);
            _tagTextBox.OnMouseDoubleClick += new EventHandler<TreeNodeAdvMouseEventArgs>(_tagTextBox_OnMouseDoubleClick);
            viewTree.NodeControls.Add(_tagTextBox);

            //start date control
            _beginDate = new NodeTextBox();
            _beginDate.DataPropertyName = "BeginDateFormatted";
            _beginDate.DrawText += new EventHandler<DrawEventArgs>(_nodeTextBox_DrawText);
            _beginDate.OnMouseClick += new EventHandler<TreeNodeAdvMouseEventArgs>(_beginDate_OnMouseClick);
            _beginDate.ParentColumn = _columnBeginDate;
            _beginDate.EditEnabled = false;
            // IsDate keeps the find highlight off date cells, and IsDueDate turns on the overdue
            // and due-today colors in DrawText.
            _beginDate.IsDate = true;
            _beginDate.IsDueDate = false;
            viewTree.NodeControls.Add(_beginDate);
            //due date control
            _dueDate = new NodeTextBox();
            _dueDate.DataPropertyName = "DueDateFormatted";
            _dueDate.DrawText += new EventHandler<DrawEventArgs>(_nodeTextBox_DrawText);
            _dueDate.ParentColumn = _columnDueDate;
            _dueDate.OnMouseClick += new EventHandler<TreeNodeAdvMouseEventArgs>(_dueDate_OnMouseClick);
            _dueDate.EditEnabled = false;
            _dueDate.IsDueDate = true;
            _dueDate.IsDate = true;
            viewTree.NodeControls.Add(_dueDate);
            //default node
            _noNode = new Node("There are no actions that match those filters.");
            // Opening fills in check states from the current selection; Closing can be cancelled
            // to keep the menu open between tag clicks.
            editTagsToolStripMenuItem.DropDown.Closing += new ToolStripDropDownClosingEventHandler(DropDown_Closing);
            editTagsToolStripMenuItem.DropDown.Opening += new CancelEventHandler(DropDown_Opening);

            //initialize nodes and images, then load them
            LoadImages();
            // LoadFile fills _model and _tags; SetNodes and LoadTags depend on both, so they must
            // run after it.
            LoadFile();
            SetNodes();
            LoadTags();
            CheckUndoRedo();
            // The alert icon gets the tree and its image, which LoadImages has already loaded.
            _alertIcon = new AlertIcon(viewTree, _alertIconImg);
            _tagBar.Items.Add(_alertIcon);
            // A positive DeleteDoneActions is the age in days after which done actions are purged
            // at startup; zero or less turns the purge off.
            if (Settings.DeleteDoneActions > 0) {
                DeleteOldActions();
            }
        }

        #region misc

        /// <summary>
        /// Reads each image from a manifest resource. The names must match the resources built into
        /// the assembly, because GetManifestResourceStream returns null for an unknown name. The
        /// status images are also placed on the matching status menu items.
        /// </summary>
        private void LoadImages() {
            System.Reflection.Assembly thisExe;
            thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            _alertIconImg = Image.FromStream(thisExe.GetManifestResourceStream("Todo_Freely.Images.alert.png"));
            action = Image.FromStream(thisExe.GetManifestResourceStream("Todo_Freely.Images.action.png"));
            next = Image.FromStream(thisExe.GetManifestResourceStream("Todo_Freely.Images.next.png"));
            done = Image.FromStream(thisExe.GetManifestResourceStream("Todo_Freely.Images.done.png"));
            hold = Image.FromStream(thisExe.GetManifestResourceStream("Todo_Freely.Images.pause.png"));
            someday = Image.FromStream(thisExe.GetManifestResourceStream("Todo_Freely.Images.someday.png"));
            nextActionToolStripMenuItem.Image = next;
            actionToolStripMenuItem.Image = action;
            doneToolStripMenuItem.Image = done;
            onHoldToolStripMenuItem.Image = hold;
            somedayToolStripMenuItem.Image = someday;

        }


        /// <summary>
        /// Collects old done actions from every top-level tree and asks for confirmation. It then
        /// records one DeleteNodeCommand for all of them and detaches each one.
        /// </summary>
        private void DeleteOldActions() {
            _doneOldActions = new ArrayList();
            foreach (Node child in _model.Nodes) {
                DeleteOldChildren(child);
            }
            TreeNodeAdv[] nodes;
            int i = 0;
            if (_doneOldActions.Count > 0 && ConfirmDeletes(false)) {
                // The TreeNodeAdv for each node is looked up before anything is detached, while
                // all of them are still in the tree.
                nodes = new TreeNodeAdv[_doneOldActions.Count];
                foreach (Node n in _doneOldActions) {
                    nodes[i] = viewTree.FindNodeByTag(n);
                    i++;
                }
                CommandPerformed(new DeleteNodeCommand(this, nodes));
                Changed(false);
                // Setting Parent to null detaches the node and its subtree from its parent; the
                // list shrinks until it is empty.
                while (_doneOldActions.Count > 0) {
                    ((Node)_doneOldActions[0]).Parent = null;
                    _doneOldActions.RemoveAt(0);
                }
                // When confirmation is on, the user has already agreed in ConfirmDeletes, so the
                // count is reported only when no question was asked. i holds the number of actions
                // deleted and picks the singular or plural wording.
                if (!Settings.ConfirmOnDelete) {
                    if (i == 1) {
                        MessageBox.Show(i + " old completed action has been deleted.", "Todo Deleted Action", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    } else {
                        MessageBox.Show(i + " old completed actions have been deleted.", "Todo Deleted Actions", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    }
                }
            }
        }

        /// <summary>
        /// A node completed on day D is purged once D plus DeleteDoneActions days is today or
        /// earlier; with a setting of 7, an action done on the 1st goes on the 8th. A matching node
        /// is taken with its whole subtree, so its children are not searched. A CompletedDate of
        /// MinValue means the action is not done.
        /// </summary>
        private void DeleteOldChildren(Node n) {
            if (n.CompletedDate > DateTime.MinValue && n.CompletedDate.AddDays(Settings.DeleteDoneActions).Date <= DateTime.Today) {
                _doneOldActions.Add(n);
            } else {
                foreach (Node child in n.Nodes) {
                    DeleteOldChildren(child);
                }
            }
        }

        /// <summary>
        /// Runs the startup alert check on the first idle moment after loading, once the message
        /// loop has no pending work.
        /// </summary>
        protected override void OnLoad(EventArgs args) {
            base.OnLoad(args);
            Application.Idle += OnLoaded;
        }

        /// <summary>
        /// Unsubscribes at once, so the check runs only once however often the application goes
        /// idle.
        /// </summary>
        private void OnLoaded(object sender, EventArgs args) {
            Application.Idle -= OnLoaded;
            if (Settings.ShowAlertsOnStartup) {
                _alertIcon.ForceClick();
            }
        }



        #region node functions revolving around image and height changes
        /// <summary>
        /// Gives every row, at any depth, its status icon and its visible or hidden height; the
        /// constructor calls it once after loading.
        /// </summary>
        private void SetNodes() {
            Node tempNode;
            foreach (TreeNodeAdv parent in viewTree.AllNodes) {
                tempNode = (Node)parent.Tag;
                SetImage(tempNode);
                SetHeight(tempNode, parent);
            }
        }


        /// <summary>
        /// Used to set the nodes height to 0 if it should be hidden, the default level 0 height,
        /// or the default height.
        /// </summary>
        /// <param name="n"></param>
        /// <param name="tna"></param>
        internal void SetHeight(Node n, TreeNodeAdv tna) {
            // A find match, or a 'Starts Within' date filter (indexes 4 and 5), overrides hiding
            // by start date; without this, the actions those filters select, which have not
            // started yet, would all be hidden.
            bool isShownToday = false;
            if (_comboBoxDateFilter.SelectedIndex == 4 || _comboBoxDateFilter.SelectedIndex == 5 || n.Highlighted) {
                isShownToday = true;
            }
            if (Settings.HideActionsUntilStartDate && !isShownToday) {
                DateTime beginDate = n.BeginDate;
                // With HideActionsUntilStartDate on, an action starting after today is collapsed
                // and given height 0. A BeginDate of MinValue is never after today, so undated
                // actions stay visible.
                if (beginDate.Date > DateTime.Today.Date) {
                    n.Height = 0;
                    if (tna != null)
                    {
                        tna.IsExpanded = false;
                        tna.Height = 0;
                    }
                } else if (n.Filtered) {
                    n.Height = 0;
                    if (tna != null) {
                        tna.IsExpanded = false;
                        tna.Height = 0;
                    }
                } else {
                    // For a top-level action n.Parent is the model root, so n.Parent.Parent ==
                    // null selects the top-level height, and deeper actions get DefaultHeight.
                    // When tna is null only the Node's height is set.
                    if (n.Parent.Parent == null) {
                        n.Height = Settings.Level0Height;
                        if (tna != null) {
                            tna.Height = Settings.Level0Height;
                        }
                    } else {
                        n.Height = Settings.DefaultHeight;
                        if (tna != null) {
                            tna.Height = Settings.DefaultHeight;
                        }
                    }
                }
            } else {
                if (n.Filtered) {
                    n.Height = 0;
                    if (tna != null) {
                        tna.IsExpanded = false;
                        tna.Height = 0;
                    }
                } else {
                    if (n.Parent.Parent == null) {
                        n.Height = Settings.Level0Height;
                        if (tna != null) {
                            tna.Height = Settings.Level0Height;
                        }
                    } else {
                        n.Height = Settings.DefaultHeight;
                        if (tna != null) {
                            tna.Height = Settings.DefaultHeight;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Maps status 1 to 5 to the next, action, on hold, done and someday images; any other
        /// value leaves the image as it was.
        /// </summary>
        internal void SetImage(Node n) {
            switch (n.Status) {
                case 1: n.Image = next; break;
                case 2: n.Image = action; break;
                case 3: n.Image = hold; break;
                case 4: n.Image = done; break;
                case 5: n.Image = someday; break;
            }
        }







        #endregion



        #endregion

        #region File 

        /// <summary>
        /// Loads the notes file into the tree.
        /// </summary>
        /// <return>Returns false if there was an error.</return>
        private bool LoadFile() {
            bool returnValue = true;
            viewTree.BeginUpdate();
            // If no notes file exists, a tutorial file is written and this method runs once more
            // to read it; both results are ANDed into the return value.
            if (File.Exists(Settings.NotesFile)) {
                XmlTextReader fileReader = new XmlTextReader(Settings.NotesFile);
                // With no resolver, external DTDs or entities named in the file are not fetched.
                fileReader.XmlResolver = null;
                try {
                    // parentNode is the index path of the most recently added note, with the
                    // deepest index first and the top-level index last, joined by '|'. For
                    // example, '2|0' is child 2 of top-level note 0. A Note element met next is
                    // added under it.
                    string parentNode = "";
                    Node tempNode;
                    while (fileReader.Read()) {
                        tempNode = new Node();
                        switch (fileReader.NodeType) {
                            case XmlNodeType.Element:
                                switch (fileReader.Name) {
                                    case "Note":
                                        LoadFile_Note(fileReader, ref parentNode, tempNode);
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                switch (fileReader.Name) {
                                    case "Note":
                                        // Closing a Note drops the leading (deepest) index, so the
                                        // enclosing note becomes current again: '2|0' becomes '0',
                                        // and '0' becomes '' for top level.
                                        if (parentNode.LastIndexOf("|") > 0) {
                                            parentNode = parentNode.Remove(0, parentNode.IndexOf("|") + 1);
                                        } else {
                                            parentNode = "";
                                        }
                                        break;
                                }
                                break;
                        }
                    }
                } catch (Exception e) {
                    // Any read or parse error stops loading with a message; nodes added before the
                    // error stay in the model.
                    MessageBox.Show("Error loading file: " + e.Message, "Error Loading File", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    returnValue = false;
                } finally {
                    fileReader.Close();
                }
            } else {
                returnValue &= CreateFile();
                returnValue &= LoadFile();
            }
            // Paired with BeginUpdate above, so the tree redraws once after all nodes are added.
            viewTree.EndUpdate();
            return returnValue;
        }

        /// <summary>
        /// Reads one Note's fields into tempNode and stops right after Text. In the files Save
        /// writes, Text is the last field and child Note elements follow it, so those are left for
        /// LoadFile's loop. The node is then added under the note that lastNode names, and lastNode
        /// becomes the path of the new node.
        /// </summary>
        private void LoadFile_Note(XmlTextReader fileReader, ref string lastNode, Node tempNode) {
            while (fileReader.Read()) {
                if (fileReader.NodeType == XmlNodeType.Element && fileReader.Name == "BeginDate") {
                    fileReader.Read();
                    // Dates are parsed by Convert.ToDateTime in the current culture, matching the
                    // default DateTime string that WriteNotes writes.
                    tempNode.BeginDate = Convert.ToDateTime(fileReader.Value);
                } else if (fileReader.NodeType == XmlNodeType.Element && fileReader.Name == "DueDate") {
                    fileReader.Read();
                    tempNode.DueDate = Convert.ToDateTime(fileReader.Value);
                } else if (fileReader.NodeType == XmlNodeType.Element && fileReader.Name == "Status") {
                    fileReader.Read();
                    tempNode.Status = Convert.ToInt32(fileReader.Value);
                } else if (fileReader.NodeType == XmlNodeType.Element && fileReader.Name == "CompletedDate") {
                    fileReader.Read();
                    tempNode.CompletedDate = Convert.ToDateTime(fileReader.Value);
                } else if (fileReader.NodeType == XmlNodeType.Element && fileReader.Name == "Tags") {
                    fileReader.Read();
                    // Tags are stored as ',a,b,' with commas at both ends. Splitting gives empty
                    // pieces at the ends, which are skipped, and each name not seen before is
                    // added to _tags once.
                    string tags = Convert.ToString(fileReader.Value).Trim();
                    if (!string.IsNullOrEmpty(tags)) {
                        string[] tagsSplit = tags.Split(',');
                        foreach (string s in tagsSplit) {
                            if (!string.IsNullOrEmpty(s) && !_tags.Contains(s)) {
                                _tags.Add(s);
                            }
                        }
                    }
                    tempNode.Tags = tags;
                } else if (fileReader.NodeType == XmlNodeType.Element && fileReader.Name == "Text") {
                    fileReader.Read();
                    tempNode.Text = fileReader.Value; break;
                }
            }
            // Walks down from the model root, reading lastNode from its last segment. For '2|0' it
            // takes top-level node 0, then that node's child 2, and the new node is added to that
            // child's Nodes.
            Collection<Node> container = _model.Nodes;
            string tempString = lastNode;
            while (!string.IsNullOrEmpty(tempString)) {
                container = container[Convert.ToInt32(tempString.Substring(tempString.LastIndexOf("|") + 1))].Nodes;
                if (tempString.LastIndexOf("|") > 0) {
                    tempString = tempString.Remove(tempString.LastIndexOf("|"));
                } else {
                    tempString = "";
                }
            }
            container.Add(tempNode);
            // A top-level note's path is its index among the roots. A nested note puts its own
            // index in front of its parent's path, so a third child under '2|0' becomes '2|2|0'.
            if (string.IsNullOrEmpty(lastNode)) {
                lastNode += _model.Nodes.Count - 1 + "";
            } else {
                lastNode = container.Count - 1 + "|" + lastNode;
            }
        }


        /// <summary>
        /// Writes the whole model to Settings.NotesFile as nested Note elements under a Notes root
        /// and returns false on any failure. On success, Changed(true) clears the dirty state and
        /// moves the save point to the current undo top. On failure the title stays starred and an
        /// error box is shown.
        /// </summary>
        private bool Save() {
            bool returnValue = true;
            // Records whether this save happened with an empty undo history; undo uses it to treat
            // an emptied stack as the saved state.
            _neverSaved = _undo.Count == 0;
            XmlTextWriter fileWriter = null;
            try {
                fileWriter = new XmlTextWriter(Settings.NotesFile, new UTF8Encoding());
                fileWriter.Formatting = Formatting.Indented;
                fileWriter.WriteStartDocument();
                fileWriter.WriteStartElement("Notes");
                returnValue &= WriteNotes(fileWriter, _model.Nodes);
                fileWriter.WriteEndElement();
                fileWriter.WriteEndDocument();
                fileWriter.Flush();
            } catch (Exception) {
                returnValue = false;
            } finally {
                if (fileWriter != null) {
                    fileWriter.Close();
                }
            }
            Changed(returnValue);
            if (!returnValue) {
                MessageBox.Show("There was an error saving the file.", "Error saving file.", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
            }
            return returnValue;
        }

        /// <summary>
        /// Writes each node's fields, then recurses into its children inside the same Note element,
        /// so nesting in the file mirrors the tree. Fields are written in the order LoadFile_Note
        /// expects, with Text last. Unset dates are MinValue and are written in DateTime's default
        /// string form. Any exception makes the whole result false.
        /// </summary>
        private bool WriteNotes(XmlTextWriter fileWriter, Collection<Node> nodes) {
            bool returnValue = true;
            try {
                foreach (Node n in nodes) {
                    // The placeholder row is never saved.
                    if (n != _noNode) {
                        /* 
                         * Write the note and its fields, then write the 
                         * subnotes nested inside it.
                         */
                        fileWriter.WriteStartElement("Note");
                        fileWriter.WriteElementString("BeginDate", n.BeginDate + "");
                        fileWriter.WriteElementString("DueDate", n.DueDate + "");
                        fileWriter.WriteElementString("CompletedDate", n.CompletedDate + "");
                        fileWriter.WriteElementString("Status", n.Status + "");
                        fileWriter.WriteElementString("Tags", n.Tags);
                        fileWriter.WriteElementString("Text", n.Text);
                        returnValue &= WriteNotes(fileWriter, n.Nodes);
                        fileWriter.WriteEndElement();
                    }
                }
            } catch (Exception) {
                returnValue = false;
            }
            return returnValue;
        }

        /// <summary>
        /// Writes a starter file with seven top-level tutorial steps, each holding child notes that
        /// explain one feature. The first step has status 1 and every other note has status 2. One
        /// due date is set to tomorrow and two to yesterday, so the due date colors and overdue
        /// alerts have something to show. Status and DueDate are written before Text, because
        /// LoadFile_Note stops reading a note's fields at Text.
        /// </summary>
        private bool CreateFile() {
            bool returnValue = true;
            XmlTextWriter fileWriter = new XmlTextWriter(Settings.NotesFile, new UTF8Encoding());
            try {
                fileWriter.Formatting = Formatting.Indented;
                fileWriter.WriteStartDocument();
                fileWriter.WriteStartElement("Notes");
                fileWriter.WriteStartElement("Note");
                fileWriter.WriteElementString("Status", "1");
                fileWriter.WriteElementString("Text", "Step 1.  Create an action");
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "There are two ways to create an action."); fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "One way is to right click anywhere and select New Action or New Sub-Action."); fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "The second way is to double click the white space below."); fileWriter.WriteEndElement();
                fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "Step 2.  Action status");
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "To change the status of an action, click on the icon to the left of it."); fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note");
                fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "Change the status of Step 1 to done."); fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "There are 5 statuses: Next Action, Action, On Hold, Done, and Someday/Maybe."); fileWriter.WriteEndElement();
                fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "Step 3.  Dates");
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("DueDate", DateTime.Today.AddDays(1).Date + ""); fileWriter.WriteElementString("Text", "Change the due date of this action by clicking the date on the right."); fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "Actions that are due today have their due dates highlighted in yellow."); fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "Actions that are overdue have their due dates highlighted in red.");
                fileWriter.WriteElementString("Text", "Actions that are due today have their due dates highlighted in yellow."); fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "You can enter a start date by using the same method."); fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "There is a setting in the options menu to hide actions until their start date.");
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "This can keep you focused on actions that need to be completed now."); fileWriter.WriteEndElement();
                fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "There is a button in the date pop up window to remove an actions date."); fileWriter.WriteEndElement();
                fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "Step 4.  Filters");
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "Tags");
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "To create a tag, right click an action and hover over \"Tags\"."); fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "Then the tag you want to create in to the text box and hit enter."); fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "Create a tag for this action."); fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "It appears to the right of the action, and on the bar at the bottom."); fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "Click the tag you just created.  This displays actions with that tag."); fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "If you click 2 or more tags, actions with any one selected tag will appear."); fileWriter.WriteEndElement();
                fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "You can filter by action type, start and due date by using the menus above."); fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "If multiple filters are selected, actions that match all filters will be displayed."); fileWriter.WriteEndElement();
                fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "Step 5.  Find");
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "To search for an action, start typing in the text box above labeled \"Find.\""); fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "You can press Ctrl+F or click in the search box to begin typing."); fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "Searching will highlight actions that contain the text you type."); fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "If no filters are selected, searching will display only actions with that text."); fileWriter.WriteEndElement();
                fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note");
                fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "Step 6.  Alerts");
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("DueDate", DateTime.Today.AddDays(-1.0).ToString());
                fileWriter.WriteElementString("Text", "Click the yellow icon in the lower right corner to display the alerts."); fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("DueDate", DateTime.Today.AddDays(-1.0).ToString());
                fileWriter.WriteElementString("Text", "An alert is created for every action or next action that is overdue."); fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "If you click view action the action will become visible on the screen."); fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "There are a few options for alerts in the settings window in the edit menu."); fileWriter.WriteEndElement();
                fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "Step 7.  Finish");
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "You now know the main features of Todo Freely."); fileWriter.WriteEndElement();
                fileWriter.WriteStartElement("Note"); fileWriter.WriteElementString("Status", "2");
                fileWriter.WriteElementString("Text", "Select the 7 steps and hit the delete key to delete them."); fileWriter.WriteEndElement();
                fileWriter.WriteEndElement();
                fileWriter.WriteEndElement();
                fileWriter.WriteEndDocument();
                fileWriter.Flush();
            } catch (Exception e) {
                returnValue = false;
                MessageBox.Show("Error creating demo file: " + e.Message, "Error Creating Demo File", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            } finally {
                // The writer is closed even when an exception was caught, so the file handle is
                // released.
                fileWriter.Close();
            }
            return returnValue;
        }


        #endregion


        #region MenuStrip
        #region MenuStrip -> File
        private void saveToolStripMenuItem_Click(object sender, EventArgs e) {
            Save();
        }
        #endregion


        #region MenuStrip -> Options 
        #region Undo/Redo
        /// <summary>
        /// After an edit it is called with false: the first such call sets _changed and appends '*'
        /// to the title, and later calls do nothing. After a save, or when undo or redo lands on
        /// the saved state, it is called with true. It then clears the flag, strips the star, and
        /// marks only the current undo top as the save point.
        /// </summary>
        private void Changed(bool justSaved) {
            if (!justSaved) {
                if (!_changed) {
                    Text += "*";
                    _changed = true;
                }
            } else {
                _changed = false;
                if (Text.EndsWith("*")) {
                    Text = Text.Remove(Text.Length - 1, 1);
                }
                foreach (Command c in _undo)
                {
                    c.SavePoint = false;
                }
                foreach (Command c in _redo) {
                    c.SavePoint = false;
                }
                if (_undo.Count > 0) {
                    _undo.Peek().SavePoint = true;
                }
            }
        }

        /// <summary>
        /// Records a command whose change has already been applied. A new command discards the redo
        /// history, because those commands reverse from a state that no longer exists.
        /// </summary>
        private void CommandPerformed(Command c) {
            _undo.Push(c);
            if (_redo.Count > 0) {
                _redo.Clear();
            }
            CheckUndoRedo();
        }

        /// <summary>
        /// Pops and reverses the latest command, moves it to redo, and then decides the dirty
        /// state. The result is clean if the new undo top is the save point, or if the stack is now
        /// empty and the last save was made with an empty stack. Otherwise it is dirty.
        /// </summary>
        private void undoToolStripMenuItem_Click(object sender, EventArgs e) {
            if (_undo.Count > 0) {
                // Ends any open label edit before the tree changes under it.
                _nodeTextBox.EndEdit(false);
                Command c = _undo.Pop();
                c.Undo();
                _redo.Push(c);
                CheckUndoRedo();
                // Commands restore node data but not icons, heights or painting, so those are
                // redone here.
                FollowUpCommand(c);
                if (_undo.Count > 0 && _undo.Peek().SavePoint) {
                    Changed(true);
                } else if (_neverSaved && _undo.Count == 0) {
                    Changed(true);
                } else {
                    Changed(false);
                }
            }
        }

        
        /// <summary>
        /// Certain commands need to follow up with other effects
        /// that aren't in the command itself.
        /// </summary>
        /// <param name="c"></param>
        private void FollowUpCommand(Command c) {
            // A status change needs new icons. A start date change also needs heights redone,
            // because hiding until the start date depends on BeginDate. Date and tag changes
            // repaint the window.
            if (c is EditStatusCommand) {
                foreach (TreeNodeAdv tna in ((EditStatusCommand)c).Nodes) {
                    SetImage(tna.Tag as Node);
                }
            } else if (c is EditDateCommand) {
                EditDateCommand dateCmd = (EditDateCommand)c;
                if (dateCmd.IsBeginDate) {
                    foreach (TreeNodeAdv tna in dateCmd.Nodes) {
                        SetHeight(tna.Tag as Node, tna);
                        SetImage(tna.Tag as Node);
                    }
                }
                Refresh();
            } else if (c is EditTagsCommand) {
                Refresh();
            }
        }


        /// <summary>
        /// Enables each menu item only when its stack holds something to pop; call it after every
        /// push or pop.
        /// </summary>
        private void CheckUndoRedo() {
            if (_undo.Count == 0) {
                undoToolStripMenuItem.Enabled = false;
            } else {
                undoToolStripMenuItem.Enabled = true;
            }
            if (_redo.Count == 0) {
                redoToolStripMenuItem.Enabled = false;
            } else {
                redoToolStripMenuItem.Enabled = true;
            }
        }

        /// <summary>
        /// Reapplies the latest undone command and moves it back to undo. The state is clean only
        /// when that command is the save point, meaning it was on top of undo at the last save.
        /// </summary>
        private void redoToolStripMenuItem_Click(object sender, EventArgs e) {
            if (_redo.Count > 0) {
                _nodeTextBox.EndEdit(false);
                Command c = _redo.Pop();
                c.Redo();
                _undo.Push(c);
                CheckUndoRedo();
                FollowUpCommand(c);
                if (_undo.Peek().SavePoint) {
                    Changed(true);
                } else {
                    Changed(false);
                }
            }
        }
        #endregion

        #region Tags
        private void DropDown_Opening(object sender, CancelEventArgs e) {
            _isEditingTags = true;
            // Ends up mapping each tag to 1 if every selected node has it and 0 if only some do;
            // tags that no selected node has are absent. For example, A ',x,y,' and B ',x,' give
            // x=1 and y=0, so x shows Checked and y Indeterminate.
            Dictionary<string, int> tagTable = new Dictionary<string, int>();
            Node n;
            string[] tagSplit;
            foreach (TreeNodeAdv tna in viewTree.SelectedNodes) {
                n = (Node)tna.Tag;
                // Splitting ',x,y,' also yields empty strings. They enter the table but match no
                // menu item, because blank tag names are never created.
                tagSplit = n.Tags.Split(',');
                foreach (string s in tagSplit) {
                    if (!tagTable.ContainsKey(s)) {
                        tagTable.Add(s, 1);
                    }
                }
            }
            foreach (TreeNodeAdv tna in viewTree.SelectedNodes) {
                ArrayList arrayList = new ArrayList(tagTable.Count);
                n = (Node)tna.Tag;
                foreach (KeyValuePair<string, int> pairs in tagTable) {
                    // A tag missing from this node is set to 0; the value check skips tags that
                    // are already 0.
                    if (!n.Tags.Contains("," + pairs.Key + ",") && pairs.Value == 1) {
                        arrayList.Add(pairs.Key);
                    }
                }
                foreach (string s in arrayList) {
                    tagTable[s] = 0;
                }
            }
            // Every item is reset first. Only ToolStripMenuItem entries are tags, so the text box
            // at the end is skipped.
            for (int i = 0; i < editTagsToolStripMenuItem.DropDownItems.Count; i++) {
                if (editTagsToolStripMenuItem.DropDownItems[i] is ToolStripMenuItem) {
                    ToolStripMenuItem menuItem = (ToolStripMenuItem)editTagsToolStripMenuItem.DropDownItems[i];
                    menuItem.CheckState = CheckState.Unchecked;
                    if (tagTable.ContainsKey(menuItem.Text)) {
                        if (tagTable[menuItem.Text] == 1) {
                            menuItem.CheckState = CheckState.Checked;
                        } else {
                            menuItem.CheckState = CheckState.Indeterminate;
                        }
                    }
                }
            }
            _isEditingTags = false;
        }

        /// <summary>
        /// Sorts the names so the menu and the tag bar list them alphabetically, and adds one menu
        /// item and one bar button per tag. It then appends the text box for new tags;
        /// textBox_KeyUp expects that box to stay the last item.
        /// </summary>
        private void LoadTags() {
            _tags.Sort();
            foreach (string str in _tags) {
                editTagsToolStripMenuItem.DropDown.Items.Add(CreateNewTagItem(str));
                _tagBar.Items.Add(CreateNewTagButton(str));
            }
            ToolStripTextBox toolStripTextBox = new ToolStripTextBox();
            toolStripTextBox.KeyUp += new KeyEventHandler(textBox_KeyUp);
            toolStripTextBox.AcceptsReturn = true;
            toolStripTextBox.TextBox.Multiline = true;
            toolStripTextBox.AcceptsTab = false;
            editTagsToolStripMenuItem.DropDown.Items.Add(toolStripTextBox);
        }

        /// <summary>
        /// Tag bar buttons toggle on click; each toggle updates _checkedTags and reruns the
        /// filters.
        /// </summary>
        private ToolStripButton CreateNewTagButton(string tag) {
            ToolStripButton toolStripButton = new ToolStripButton(tag);
            toolStripButton.CheckOnClick = true;
            toolStripButton.ForeColor = Settings.TAG_BAR_UNCLICKED_TEXT_COLOR;
            toolStripButton.BackColor = Settings.TAG_BAR_UNCLICKED_BACK_COLOR;
            toolStripButton.Margin = new Padding(10, 0, 0, 0);
            toolStripButton.CheckedChanged += new EventHandler(button_CheckedChanged);
            return toolStripButton;
        }

        private void button_CheckedChanged(object sender, EventArgs e) {
            ToolStripButton button = (ToolStripButton)sender;
            if (button.Checked) {
                _checkedTags.Add(button.Text);
            } else {
                _checkedTags.Remove(button.Text);
            }
            // Refilter(false) reapplies the filters without moving focus to the tree.
            Refilter(false);
        }

        /// <summary>
        /// On Return, turns the typed name into a tag for the selected actions. An existing name
        /// gets its menu item checked. A new name gets a menu item inserted just above the box and
        /// a tag bar button. Checking an unchecked item fires tagMenu_CheckedChanged, which adds
        /// the tag to the selected nodes and records the command.
        /// </summary>
        private void textBox_KeyUp(object sender, KeyEventArgs e) {
            if(e.KeyCode == Keys.Return) {
                // The text box is always the last drop-down item, since LoadTags appends it last
                // and new tags are inserted before it.
                ToolStripTextBox tempBox = (ToolStripTextBox)editTagsToolStripMenuItem.DropDown.Items[editTagsToolStripMenuItem.DropDown.Items.Count - 1];
                ToolStripMenuItem menuItem = CreateNewTagItem(tempBox.Text.Trim());
                tempBox.Clear();
                // A blank name makes no tag, and a name already in the menu checks that tag.
                bool isNew = menuItem.Text.Length > 0;
                foreach (ToolStripItem item in editTagsToolStripMenuItem.DropDown.Items) {
                    if (isNew && item is ToolStripMenuItem && item.Text == menuItem.Text) {
                        ((ToolStripMenuItem)item).CheckState = CheckState.Checked;
                        isNew = false;
                    }
                }
                if (isNew) {
                    editTagsToolStripMenuItem.DropDown.Items.Insert(editTagsToolStripMenuItem.DropDown.Items.Count - 1, menuItem);
                    menuItem.CheckState = CheckState.Checked;
                    _tagBar.Items.Add(CreateNewTagButton(menuItem.Text));
                }
                rightClickMenu.Focus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// MouseDown keeps the drop-down open through DropDown_Closing, and CheckedChanged applies
        /// the toggle to the selection.
        /// </summary>
        private ToolStripMenuItem CreateNewTagItem(string text) {
            ToolStripMenuItem newTagMenuItem = new ToolStripMenuItem(text);
            newTagMenuItem.CheckOnClick = true;
            newTagMenuItem.MouseDown += new MouseEventHandler(tagMenu_MouseDown);
            newTagMenuItem.CheckedChanged += new EventHandler(tagMenu_CheckedChanged);
            return newTagMenuItem;
        }

        /// <summary>
        /// Each selected node goes through two branches. If the item is Checked and the node lacks
        /// ',tag,', the tag is appended. Otherwise, if the node has ',tag,', that part is replaced
        /// by a single comma. For example, adding b to ',a,' gives ',a,b,'. Removing a from ',a,'
        /// leaves ',', and adding c to that gives ',c,'.
        /// </summary>
        private void tagMenu_CheckedChanged(object sender, EventArgs e) {
            if (!_isEditingTags) {
                ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
                TreeNodeAdv[] tnas = new TreeNodeAdv[viewTree.SelectedNodes.Count];
                string[] oldTags = new string[viewTree.SelectedNodes.Count];
                string[] newTags = new string[viewTree.SelectedNodes.Count];
                int i = 0;
                Node n;
                foreach (TreeNodeAdv tna in viewTree.SelectedNodes) {
                    n = (Node)tna.Tag;
                    tnas[i] = tna;
                    oldTags[i] = n.Tags;
                    if (menuItem.CheckState == CheckState.Checked && !n.Tags.Contains("," + menuItem.Text + ",")) {
                        // An empty Tags string has no leading comma to build on, so the full
                        // ',tag,' form is written.
                        if (string.IsNullOrEmpty(n.Tags)) {
                            n.Tags = "," + menuItem.Text + ",";
                        } else {
                            n.Tags += menuItem.Text + ",";
                        }
                        Changed(false);
                    } else if (n.Tags.Contains("," + menuItem.Text + ",")) {
                        n.Tags = n.Tags.Replace("," + menuItem.Text + ",", ",");
                        Changed(false);
                    }
                    newTags[i] = n.Tags;
                    ++i;
                }
                // One EditTagsCommand holds the old and new tag strings of every selected node, so
                // a single undo restores all of them.
                CommandPerformed(new EditTagsCommand(this, tnas, oldTags, newTags));
            }
        }

        private void tagMenu_MouseDown(object sender, MouseEventArgs e) {
            _tagsCloseBool = false;
        }
        #endregion

        #region Drag Action
        private void viewTree_ItemDrag(object sender, ItemDragEventArgs e) {
            TreeViewAdv tree = sender as TreeViewAdv;
            // Starts a move drag with the item the tree supplies; viewTree_DragDrop acts only when
            // that data is a TreeNodeAdv array.
            tree.DoDragDrop(e.Item, DragDropEffects.Move);
        }

        private void viewTree_DragEnter(object sender, DragEventArgs e) {
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Moves the dragged rows inside, before or after the drop row, and records one
        /// MoveCommand. The command holds each moved row, its old parent and old index, and its new
        /// index. A row is skipped if it is the target itself or if Contains reports the target
        /// within it.
        /// </summary>
        private void viewTree_DragDrop(object sender, DragEventArgs e) {
            TreeViewAdv tree = sender as TreeViewAdv;
            // Only rows of this tree can be moved, and only onto a row.
            if (!e.Data.GetDataPresent(typeof(TreeNodeAdv[])) || tree.DropPosition.Node == null) {
                return;
            }
            tree.BeginUpdate();
            TreeNodeAdv[] nodes = e.Data.GetData(typeof(TreeNodeAdv[]))
                as TreeNodeAdv[];
            Node dropNode = tree.DropPosition.Node.Tag as Node;
            ArrayList tnaMoved = new ArrayList(nodes.Length);
            ArrayList indexes = new ArrayList(nodes.Length);
            ArrayList newChildIndexes = new ArrayList(nodes.Length);
            ArrayList oldParents = new ArrayList(nodes.Length);
            TreeNodeAdv oldParent = null;
            int i = 0;
            //adding selected nodes under this node
            if (tree.DropPosition.Position == NodePosition.Inside) {
                bool update = false;
                foreach (TreeNodeAdv t in nodes) {
                    Node n = t.Tag as Node;
                    if (n != dropNode && !n.Contains(dropNode)) {
                        oldParent = tree.DropPosition.Node;
                        tnaMoved.Add(t);
                        // Rows already moved have left their old parent, so a later sibling's
                        // index has dropped by one for each earlier move, and adding i restores
                        // it. When two siblings at 2 and 5 are moved in that order, the second
                        // reads 4 and is recorded as 5.
                        indexes.Add(t.Index + i);
                        oldParents.Add(t.Parent);
                        Changed(false);
                        n.Parent = dropNode;
                        // Heights are recomputed because a row moved under another is no longer
                        // top level.
                        SetHeight(n, t);
                        update = true;
                        newChildIndexes.Add(n.Index);
                        i++;
                    }
                }
                if (update) {
                    // Expands the target so the moved rows are visible under it.
                    tree.DropPosition.Node.IsExpanded = true;
                }
            } else { //add around nodes under this node
                // For Before or After, the rows go under the target's parent, ahead of
                // nextDropNode. That is the target itself for Before and its next sibling for
                // After. For a top-level target, the parent is the model root.
                Node parentDropNode = dropNode.Parent;
                oldParent = tree.DropPosition.Node.Parent;
                Node nextDropNode = dropNode;
                if (tree.DropPosition.Position == NodePosition.After) {
                    nextDropNode = dropNode.NextNode;
                }
                // Dragged rows are detached below, so the drop goes before the next row that stays.
                while (nextDropNode != null && Array.Exists(nodes, t => t.Tag == nextDropNode)) {
                    nextDropNode = nextDropNode.NextNode;
                }
                // All movable rows are detached first, then inserted one after another at
                // nextDropNode's index, so they keep their dragged order. For example, if the
                // parent holds A,B,C,D and B and D are dragged After A, nextDropNode skips B and
                // lands on C. Detaching leaves A,C, then B goes in at index 1 and D at index 2,
                // giving A,B,D,C.
                foreach (TreeNodeAdv t in nodes) {
                    Node n = t.Tag as Node;
                    if (n != parentDropNode && !n.Contains(parentDropNode)) {
                        tnaMoved.Add(t);
                        oldParents.Add(t.Parent);
                        indexes.Add(t.Index + i);
                        n.Parent = null;
                        i++;
                    }
                }
                int index = parentDropNode.Nodes.IndexOf(nextDropNode);
                foreach (TreeNodeAdv t in nodes) {
                    Node n = t.Tag as Node;
                    if (n != parentDropNode && !n.Contains(parentDropNode)) {
                        // An index of -1 means there is no remaining row to insert before, so the
                        // rows are appended.
                        if (index == -1) {
                            Changed(false);
                            parentDropNode.Nodes.Add(n);
                        } else {
                            Changed(false);
                            parentDropNode.Nodes.Insert(index, n);
                            index++;
                        }
                        newChildIndexes.Add(n.Index);
                    }
                    // Heights are redone because the move can change a row between top level and
                    // nested.
                    SetHeight(n, t);
                }
            }
            // oldParent is the drop row for Inside and the drop row's parent otherwise; the lists
            // line up entry by entry with tnaMoved.
            CommandPerformed(new MoveCommand(this, tnaMoved, oldParent, oldParents, indexes, newChildIndexes));
            tree.EndUpdate();
        }

        #endregion

        #region DateTime pickers

        #region Due Date
        /// <summary>
        /// Opens a due date picker at the click point on a left click, unless one is already open.
        /// The date or No Date chosen there applies to every selected row, not only the clicked
        /// one.
        /// </summary>
        private void _dueDate_OnMouseClick(object sender, TreeNodeAdvMouseEventArgs e) {
            if (!_isPopped && e.Button == MouseButtons.Left) {
                _duePick = new NodeDateTimePicker(DUE_DATE_TEXT);
                _duePick.Deactivate += new EventHandler(_datePick_Deactivate);
                _duePick.Disposed += new EventHandler(pick_Disposed);
                _duePick.Calendar.DateSelected += new DateRangeEventHandler(DueCalendar_DateSelected);
                _duePick.NoDate.Click += new EventHandler(NoDate_Click);
                _isPopped = true;
                _duePick.Location = PointToScreen(e.Location);
                _duePick.Show();
            }
        }

        /// <summary>
        /// Clears the due date by setting DateTime.MinValue, which DrawText and the date filters
        /// treat as no date. It keeps the old dates for undo and closes the picker, whose Disposed
        /// handler clears _isPopped.
        /// </summary>
        private void NoDate_Click(object sender, EventArgs e) {
            TreeNodeAdv[] tnas = new TreeNodeAdv[viewTree.SelectedNodes.Count];
            DateTime[] dates = new DateTime[viewTree.SelectedNodes.Count];
            int i = 0;
            Node n;
            foreach (TreeNodeAdv t in viewTree.SelectedNodes) {
                n = (Node)t.Tag;
                tnas[i] = t;
                dates[i] = n.DueDate;
                ++i;
                n.DueDate = DateTime.MinValue;
            }
            CommandPerformed(new EditDateCommand(this, tnas, dates, DateTime.MinValue, false));
            Changed(false);
            _duePick.Dispose();
        }

        /// <summary>
        /// Clicking away from a picker closes it; disposing it runs pick_Disposed.
        /// </summary>
        private void _datePick_Deactivate(object sender, EventArgs e) {
            ((NodeDateTimePicker)sender).Dispose();
        }

        /// <summary>
        /// e.Start is the chosen day. The false flag marks a due date, so FollowUpCommand does not
        /// redo heights when it is undone.
        /// </summary>
        private void DueCalendar_DateSelected(object sender, DateRangeEventArgs e) {
            TreeNodeAdv[] tnas = new TreeNodeAdv[viewTree.SelectedNodes.Count];
            DateTime[] dates = new DateTime[viewTree.SelectedNodes.Count];
            int i = 0;
            Node n;
            foreach (TreeNodeAdv t in viewTree.SelectedNodes) {
                n = (Node)t.Tag;
                tnas[i] = t;
                dates[i] = n.DueDate;
                ++i;
                n.DueDate = e.Start;
            }
            CommandPerformed(new EditDateCommand(this, tnas, dates, e.Start, false));
            Changed(false);
            _duePick.Dispose();
        }
        #endregion

        #region Begin Date
        /// <summary>
        /// Same as the due date picker, but for the start date; the true flag on its commands marks
        /// a start date.
        /// </summary>
        private void _beginDate_OnMouseClick(object sender, TreeNodeAdvMouseEventArgs e) {
            if (!_isPopped && e.Button == MouseButtons.Left) {
                _beginPick = new NodeDateTimePicker(START_DATE_TEXT);
                _beginPick.Disposed += new EventHandler(pick_Disposed);
                _beginPick.Deactivate += new EventHandler(_datePick_Deactivate);
                _beginPick.Calendar.DateSelected += new DateRangeEventHandler(BeginCalendar_DateSelected);
                _beginPick.NoDate.Click += new EventHandler(BeginNoDate_Click);
                _isPopped = true;
                _beginPick.Location = PointToScreen(e.Location);
                _beginPick.Show();
            }
        }

        /// <summary>
        /// Unlike due dates, start dates affect visibility, so each row's height is recomputed, and
        /// Refresh repaints the tree.
        /// </summary>
        private void BeginNoDate_Click(object sender, EventArgs e) {
            TreeNodeAdv[] tnas = new TreeNodeAdv[viewTree.SelectedNodes.Count];
            DateTime[] dates = new DateTime[viewTree.SelectedNodes.Count];
            int i = 0;
            Node n;
            foreach (TreeNodeAdv t in viewTree.SelectedNodes) {
                n = (Node)t.Tag;
                tnas[i] = t;
                dates[i] = n.BeginDate;
                ++i;
                n.BeginDate = DateTime.MinValue;
                SetHeight(n, t);
            }
            CommandPerformed(new EditDateCommand(this, tnas, dates, DateTime.MinValue, true));
            Changed(false);
            _beginPick.Dispose();
            Refresh();
        }

        /// <summary>
        /// SetHeight hides a row whose new start is after today when hiding until the start date is
        /// on; SetImage refreshes its icon.
        /// </summary>
        private void BeginCalendar_DateSelected(object sender, DateRangeEventArgs e) {
            TreeNodeAdv[] tnas = new TreeNodeAdv[viewTree.SelectedNodes.Count];
            DateTime[] dates = new DateTime[viewTree.SelectedNodes.Count];
            int i = 0;
            Node n;
            foreach (TreeNodeAdv t in viewTree.SelectedNodes) {
                n = (Node)t.Tag;
                tnas[i] = t;
                dates[i] = n.BeginDate;
                ++i;
                n.BeginDate = e.Start;
                SetHeight(n, t);
                SetImage(n);
            }
            CommandPerformed(new EditDateCommand(this, tnas, dates, e.Start, true));
            Changed(false);
            _beginPick.Dispose();
        }

        #endregion

        private void pick_Disposed(object sender, EventArgs e) {
            _isPopped = false;
        }
        #endregion


        #region Icon Clicked
        /// <summary>
        /// Stores the clicked row in the menu's Tag and opens the status menu under the cursor; the
        /// status picked is applied to every selected row.
        /// </summary>
        private void _nodeIcon_OnMouseClick(object sender, TreeNodeAdvMouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                iconMenu.Tag = e.Node;
                iconMenu.Show(PointToScreen(e.Location), ToolStripDropDownDirection.BelowRight);
            }
        }

        /// <summary>
        /// Sets the status of every selected row and swaps its icon. Status 4 (done) stamps
        /// CompletedDate with today, which DeleteOldChildren reads; any other status resets it to
        /// MinValue. The old statuses go into one EditStatusCommand.
        /// </summary>
        private void IconMenuItemClick(int newStatus) {
            Changed(false);
            TreeNodeAdv[] tnas = new TreeNodeAdv[viewTree.SelectedNodes.Count];
            int[] oldStatus = new int[viewTree.SelectedNodes.Count];
            int i = 0;
            Node n;
            foreach (TreeNodeAdv t in viewTree.SelectedNodes) {
                n = (Node)t.Tag;
                tnas[i] = t;
                oldStatus[i] = n.Status;
                n.Status = newStatus;
                SetImage(n);
                if (n.Status == 4) {
                    n.CompletedDate = DateTime.Today;
                } else {
                    n.CompletedDate = DateTime.MinValue;
                }
                ++i;
            }
            CommandPerformed(new EditStatusCommand(this, tnas, oldStatus, newStatus));
        }

        private void nextActionToolStripMenuItem_Click(object sender, EventArgs e) {
            IconMenuItemClick(1);
        }

        private void actionToolStripMenuItem_Click(object sender, EventArgs e) {
            IconMenuItemClick(2);
        }

        private void onHoldToolStripMenuItem_Click(object sender, EventArgs e) {
            IconMenuItemClick(3);
        }

        private void doneToolStripMenuItem_Click(object sender, EventArgs e) {
            IconMenuItemClick(4);
        }

        private void somedayToolStripMenuItem_Click(object sender, EventArgs e) {
            IconMenuItemClick(5);
        }
        #endregion

        #region Picker Upon Tag Select
        /// <summary>
        /// Cancels exactly one close after a tag item is pressed, so several tags can be toggled in
        /// one visit.
        /// </summary>
        private void DropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e) {
            if (!_tagsCloseBool) {
                e.Cancel = true;
                _tagsCloseBool = true;
            }
        }
        #endregion

        #region Right Click on Node
        /// <summary>
        /// Clears the start date of every selected row and records the old dates with the
        /// start-date flag for undo.
        /// </summary>
        private void removeStartDateToolStripMenuItem_Click(object sender, EventArgs e) {
            TreeNodeAdv[] tnas = new TreeNodeAdv[viewTree.SelectedNodes.Count];
            DateTime[] dates = new DateTime[viewTree.SelectedNodes.Count];
            int i = 0;
            foreach (TreeNodeAdv t in viewTree.SelectedNodes) {
                tnas[i] = t;
                dates[i++] = (t.Tag as Node).BeginDate;
                (t.Tag as Node).BeginDate = DateTime.MinValue;
            }
            CommandPerformed(new EditDateCommand(this, tnas, dates, DateTime.MinValue, true));
            Changed(false);
            Refresh();
        }

        /// <summary>
        /// Clears the due date of every selected row and records the old dates with the due-date
        /// flag for undo.
        /// </summary>
        private void removeDueDateToolStripMenuItem_Click(object sender, EventArgs e) {
            TreeNodeAdv[] tnas = new TreeNodeAdv[viewTree.SelectedNodes.Count];
            DateTime[] dates = new DateTime[viewTree.SelectedNodes.Count];
            int i = 0;
            foreach (TreeNodeAdv t in viewTree.SelectedNodes) {
                tnas[i] = t;
                dates[i++] = (t.Tag as Node).DueDate;
                (t.Tag as Node).DueDate = DateTime.MinValue;
            }
            CommandPerformed(new EditDateCommand(this, tnas, dates, DateTime.MinValue, false));
            Changed(false);
            Refresh();
        }

        private void editToolStripMenuItem_Click(object sender, EventArgs e) {
            _nodeTextBox.BeginEdit();
        }
        #endregion

        #region Right click on Tang
        /// <summary>
        /// A right click anywhere in the tree opens the action menu; New Sub-Action is enabled only
        /// when the click hits a row.
        /// </summary>
        private void viewTree_MouseClick(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Right) {
                if (viewTree.GetNodeAt(e.Location) == null) {
                    newSubnoteToolStripMenuItem.Enabled = false;
                } else {
                    newSubnoteToolStripMenuItem.Enabled = true;
                }
                rightClickMenu.Show(PointToScreen(e.Location), ToolStripDropDownDirection.BelowRight);
            }
        }

        private void viewTree_MouseDoubleClick(object sender, MouseEventArgs e) {
            // A new action is added only for a double click on empty space below both the toolbar
            // height and the column header height.
            if (viewTree.GetNodeAt(e.Location) == null && e.Y > toolBar.Height + viewTree.ColumnHeaderHeight) {
                newNote(1);
            }
        }

        private void newNoteToolStripMenuItem_Click(object sender, EventArgs e) {
            newNote(1);
        }

        private void newSubnoteToolStripMenuItem_Click(object sender, EventArgs e) {
            newNote(2);
        }

        /// <summary>
        /// Unlike the other edits, the add is carried out by the command's own Do and then
        /// recorded. Option 1 comes from New Action and option 2 from New Sub-Action.
        /// </summary>
        private void newNote(int option) {
            Changed(false);
            AddNodeCommand newCommand = new AddNodeCommand(this, option);
            newCommand.Do();
            CommandPerformed(newCommand);
            Refresh();
        }

        private void deleteActionToolStripMenuItem_Click(object sender, EventArgs e) {
            DeletePressed();
        }
        #endregion
        #endregion
        #endregion

        #region Todo events
        /// <summary>
        /// Styles one cell just before it is drawn, with each later step overriding the earlier
        /// ones. The font and color come from the level and done status, then the selected color,
        /// then the due date colors, then the find highlight, and the tag style comes last.
        /// </summary>
        private void _nodeTextBox_DrawText(object sender, DrawEventArgs e) {
            Node n = (Node)e.Node.Tag;
            NodeTextBox tb = (NodeTextBox)sender;
            // Level 1 rows are the top-level actions, the children of viewTree.Root; they use the
            // Level0 settings.
            int level = e.Node.Level;
            //Sets the font and color based
            //on the level, if its selected, if its highlighted from searching
            //If its a date it sets the background color red if it is overdue
            if (level == 1) {
                switch (n.Status) {
                    // Status 4 (done) gets the done font and color; a selected row then replaces
                    // the text color.
                    case 4: e.Font = Settings.Level0FontDone; e.TextColor = Settings.Level0ColorDone; break;
                    default: e.Font = Settings.Level0Font; e.TextColor = Settings.Level0Color; break;
                }
                if (e.Node.IsSelected) {
                    e.TextColor = Settings.Level0SelectedTextColor;
                }
                // Only the due date column is colored, and only when a due date is set: the
                // past-due brush when Overdue, or the today brush when it is due today.
                if (tb.IsDueDate && n.DueDate != DateTime.MinValue) {
                    if (n.Overdue) {
                        e.BackgroundBrush = Settings.PastDueBrush;
                    } else {
                        if (n.DueDate.Date == DateTime.Today) {
                            e.BackgroundBrush = Settings.TodayDueBrush;
                        }
                    }
                }
            } else {
                switch (n.Status) {
                    case 4: e.Font = Settings.DefaultFontDone; e.TextColor = Settings.DefaultColorDone; break;
                    default: e.Font = Settings.DefaultFont; e.TextColor = Settings.DefaultColor; break;
                }
                if (e.Node.IsSelected) {
                    e.TextColor = Settings.DefaultSelectedTextColor;
                }
                if (tb.IsDueDate && n.DueDate != DateTime.MinValue) {
                    if (n.Overdue)
                    {
                        e.BackgroundBrush = Settings.PastDueBrush;
                    }
                    else if (n.DueDate.Date == DateTime.Today)
                    {
                        e.BackgroundBrush = Settings.TodayDueBrush;
                    }
                }
            }
            //this should set the highlight, unless you are trying to highlight the due date.
            if (n.Highlighted && !tb.IsDate ) {
                e.BackgroundBrush = Settings.HighlightBrush;
                if (level == 1)
                {
                    e.TextColor = Settings.Level0Color;
                }
                else
                {
                    e.TextColor = Settings.DefaultColor;
                }
                
                
            }

            #region tag textbox
            // The tag column takes its own font and color last, so they win over the done and
            // selected styling; the find highlight is still applied.
            if (tb.IsTags) {
                if (level == 1) {
                    e.Font = Settings.Level0TagTextFont;
                    e.TextColor = Settings.Level0TagColor;
                } else {
                    e.Font = Settings.DefaultTagTextFont;
                    e.TextColor = Settings.DefaultTagColor;
                }

                if (n.Highlighted) {
                    e.BackgroundBrush = Settings.HighlightBrush;
                }
            }
            #endregion
        }

        /// <summary>
        /// When the window is minimized and MinimizeToSystemTray is on, it leaves the taskbar and
        /// the tray icon brings it back. Otherwise the Action column takes the form width less 277
        /// pixels, which covers the two 120-pixel date columns; a form 1000 wide gives 723.
        /// </summary>
        private void Todo_Resize(object sender, EventArgs e) {
            if (WindowState == FormWindowState.Minimized) {
                if (Settings.MinimizeToSystemTray) {
                    ShowInTaskbar = false;
                }
            } else {
                _columnAction.Width = Width - 277;
            }
        }

        #region system tray methods
        /// <summary>
        /// A left click hides a visible window by minimizing it; otherwise it puts the window back
        /// in the taskbar, restores it and activates it.
        /// </summary>
        private void _systemTrayIcon_MouseClick(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                if (ShowInTaskbar && WindowState != FormWindowState.Minimized) {
                    WindowState = FormWindowState.Minimized;
                } else {
                    ShowInTaskbar = true;
                    WindowState = FormWindowState.Normal;
                    Activate();
                }
            }
        }

        private void Todo_FormClosed(object sender, FormClosedEventArgs e) {
            // A tray icon still shown after the form has closed makes Mono fail when it ends.
            _systemTrayIcon.Visible = false;
        }
        #endregion
      
        /// <summary>
        /// If there are unsaved edits, asks whether to save. Yes saves, and the close is cancelled
        /// if the save fails. No closes without saving, and Cancel keeps the window open.
        /// </summary>
        private void Todo_FormClosing(object sender, FormClosingEventArgs e) {
            if (_changed) {
                DialogResult dr = MessageBox.Show("Would you like to save your changes before closing?",
                    "Save Changes?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1);
                if (dr == DialogResult.Yes) {
                    if (!Save()) {
                        e.Cancel = true;
                    }
                } else if (dr == DialogResult.Cancel) {
                    e.Cancel = true;
                }
            }
        }
        #endregion


        #region Todo actions


        #region Find 
        /// <summary>
        /// Refilters on key codes 32 to 127 and on Backspace; keys below 32, such as Shift, Ctrl or
        /// Enter, leave the filter alone.
        /// </summary>
        private void _textboxFind_KeyUp(object sender, KeyEventArgs e) {
            if (e.KeyValue > 31 && e.KeyValue < 128 || e.KeyCode == Keys.Back) {
                Refilter(false);
            }
        }

        /// <summary>
        /// Colors the find box for 2000 ms. Each call starts its own timer, which stops on its
        /// first tick and sets the box back to white.
        /// </summary>
        private void FlashFindBox() {
            Timer t = new Timer();
            t.Interval = 2000;
            t.Tick += new EventHandler(timer_Tick);
            _textboxFind.BackColor = Settings.HighlightColor;
            t.Start();
        }

        private void timer_Tick(object sender, EventArgs e) {
            ((Timer)sender).Stop();
            _textboxFind.BackColor = Color.White;
        }




        #endregion


        #region Filters

        /// <summary>
        /// Keeps a row visible if its text contains the find text, compared in lower case, or if
        /// any descendant does. Matches are highlighted and expanded, and ancestors of matches are
        /// expanded but not highlighted. Every other row is marked Filtered and SetHeight gives it
        /// height 0. Returns true when the row stays visible.
        /// </summary>
        private bool FilterByKeywords(TreeNodeAdv tna, Node n, bool parentIsUnfilteredKeywords) {
            bool returnValue = false;
            n.Highlighted = false;
            n.Filtered = false;
            tna.IsExpanded = false;
            bool shouldBeUnfilteredByKey = n.Text.ToLower().Contains(_textboxFind.Text.ToLower());
            foreach (TreeNodeAdv child in tna.Children) {
                // Children are checked first, so returnValue tells whether anything below this row
                // is kept.
                returnValue |= FilterByKeywords(child, child.Tag as Node, shouldBeUnfilteredByKey);
            }
            if (shouldBeUnfilteredByKey || returnValue) {
                tna.IsExpanded = true;
                n.Highlighted = shouldBeUnfilteredByKey;
            } else {
                n.Filtered = true;
            }
            SetHeight(n, tna);
            return !n.Filtered;
        }

        /// <summary>
        /// Highlights only rows that are visible and contain a non-empty find text.
        /// </summary>
        private void Highlight(Node n) {
            n.Highlighted = !n.Filtered && !string.IsNullOrEmpty(_textboxFind.Text) && n.Text.ToLower().Contains(_textboxFind.Text.ToLower());
        }
        #endregion

        #region Action Filters
        private void _comboboxActionFilter_DropDownClosed(object sender, EventArgs e) {
            viewTree.Focus();
        }

        /// <summary>
        /// Reapplies every filter to each top-level tree using the lightest pass that fits. With no
        /// tag, action, date or find filter, everything is unfiltered. With only find text,
        /// FilterByKeywords runs. Otherwise FilterChildren applies all the filters and highlights
        /// find matches among the kept rows.
        /// </summary>
        internal void Refilter(bool focus) {
            bool hasTagsChecked = false;
            // Only the pressed state of the tag bar buttons decides here whether a tag filter is
            // active.
            foreach (ToolStripItem item in _tagBar.Items) {
                if (item is ToolStripButton) {
                    ToolStripButton tempStripButton = (ToolStripButton)item;
                    if (tempStripButton.Checked) {
                        hasTagsChecked = true;
                        break;
                    }
                }
            }

            Node n;
            int i = 0;
            // Stays true when the model has no top-level rows or when nothing is filtered. In the
            // other passes the first root sets it and later roots OR into it, so it ends false
            // only if every root was filtered out.
            bool isAnythingAdded = true;
            
            foreach (TreeNodeAdv parentNode in viewTree.Root.Children) {
                n = parentNode.Tag as Node;
                
                //By default everything is filtered, so here we check if there is anything one of those default options set
                //and if not we unfilter everything
                if (!hasTagsChecked && _comboboxActionFilter.SelectedIndex == 0 && _comboBoxDateFilter.SelectedIndex == 0 && string.IsNullOrEmpty(_textboxFind.Text)) {
                    UnfilterAll(parentNode, n); SetHeight(n, parentNode);
                }
                //if we are only filtering by keywords, then just filter by that
                else if (!hasTagsChecked && _comboboxActionFilter.SelectedIndex == 0 && _comboBoxDateFilter.SelectedIndex == 0) {
                    if (i == 0) {
                        isAnythingAdded = FilterByKeywords(parentNode, n, false);
                    } else {
                        isAnythingAdded |= FilterByKeywords(parentNode, n, false);
                    }
                } 
                //otherwise filter the children normally
                else {
                    if (i == 0) {
                        isAnythingAdded = FilterChildren(parentNode, n, false, false, false);
                    } else {
                        //for each "root" node we need to keep track if it was unshown.  if its false after
                        //all the parent nodes are checked then none existed.  we will then output the "no nodes" text.
                        isAnythingAdded |= FilterChildren(parentNode, n, false, false, false);
                    }
                }
                ++i;
            }
            // With nothing visible, the placeholder row is added at top-level height and the tree
            // is disabled; a later pass that finds a match removes it and enables the tree again.
            if (!isAnythingAdded) {
                //no nodes
                _model.Nodes.Add(_noNode);
                _noNode.Height = Settings.Level0Height;
                viewTree.FindNodeByTag(_noNode).Height = Settings.Level0Height;
                viewTree.Enabled = false;
            } else {
                viewTree.Enabled = true;
                _model.Nodes.Remove(_noNode);
            }
            if (focus) {
                viewTree.Focus();
            }
            Refresh();
        }

        /// <summary>
        /// Clears Filtered and Highlighted on a row and all its descendants, collapses them, and
        /// resets their heights; SetHeight still hides rows that have not started if that option is
        /// on.
        /// </summary>
        private void UnfilterAll(TreeNodeAdv tna, Node n) {
            tna.IsExpanded = false;
            n.Filtered = false;
            n.Highlighted = false;
            //go deeper
            foreach (TreeNodeAdv child in tna.Children) {
                UnfilterAll(child, child.Tag as Node);
            }
            SetHeight(n, tna);
        }

        /// <summary>
        /// Matches ',tag,', so a checked 'work' does not match a node tagged 'homework'; returns
        /// true if any checked tag is present.
        /// </summary>
        private bool ShouldBeUnfilteredByTag(Node n) {
            bool returnValue = false;
            foreach (string s in _checkedTags) {
                if (n.Tags.Contains("," + s + ",")) {
                    returnValue = true;
                    break;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Applies the tag, date and action filters depth first. A row that passes the tag or date
        /// test lets all its descendants pass that test through the parent flags. The action test's
        /// parent flag counts only for some statuses. A row stays visible if any descendant does,
        /// or if all three tests pass; otherwise it is Filtered. With 'Next Actions', a status 2
        /// child under a status 1 parent is kept, but under a status 3 parent it is hidden unless
        /// one of its own children is kept.
        /// </summary>
        private bool FilterChildren(TreeNodeAdv tna, Node n, bool parentIsUnfilteredDates, bool parentIsUnfilteredActions, bool parentIsUnfilteredByTag) {
            bool returnValue = false;
            n.Highlighted = false;
            n.Filtered = false;
            tna.IsExpanded = false;

            // With no checked tags, every row passes the tag test.
            bool shouldBeUnfilteredByTag = _checkedTags.Count == 0 || parentIsUnfilteredByTag || ShouldBeUnfilteredByTag(n);
            bool shouldBeUnfilteredByDate = parentIsUnfilteredDates || ShouldBeUnfilteredByDate(n);
            bool shouldBeUnfilteredByAction = ShouldBeUnfilteredByAction(tna, n, parentIsUnfilteredActions);
            //go deeper
            foreach (TreeNodeAdv child in tna.Children) {
                returnValue |= FilterChildren(child, child.Tag as Node, shouldBeUnfilteredByDate, shouldBeUnfilteredByAction, shouldBeUnfilteredByTag);
            }
            //if we should be unfiltered, or any of our children should be unfiltered the expand the parent else hide it
            if (returnValue) {
                tna.IsExpanded = true;
            } else if (!shouldBeUnfilteredByAction || !shouldBeUnfilteredByDate || !shouldBeUnfilteredByTag) {
                n.Filtered = true;
                tna.IsExpanded = false;
            } else {
                tna.IsExpanded = true;
            }
            // Highlight runs after Filtered is set, so hidden rows are never highlighted.
            Highlight(n);
            SetHeight(n, tna);
            return !n.Filtered;
        }

        private void _comboboxActionFilter_SelectedIndexChanged(object sender, EventArgs e) {
            Refilter(true);
        }


        /// <summary>
        /// Cases follow the action filter's items. Index 0 accepts all. Index 1 accepts status 1,
        /// and status 2 only under an accepted parent. Index 2 accepts status 4, or anything under
        /// an accepted parent. Index 3 accepts status 1, top-level status 2, and deeper status 2
        /// under an accepted parent. Index 4 accepts status 3 or 5, or anything under an accepted
        /// parent.
        /// </summary>
        private bool ShouldBeUnfilteredByAction(TreeNodeAdv tna, Node n, bool parentShouldBeUnfilteredByAction) {
            switch (_comboboxActionFilter.SelectedIndex) {
                case 0: return true;
                case 1: {
                        if (n.Status == 1) {
                            return true;
                        } else if (n.Status == 2) {
                            return parentShouldBeUnfilteredByAction;
                        } return false;
                    }
                case 2: {
                        if (n.Status == 4) {
                            return true;
                        } return parentShouldBeUnfilteredByAction;
                    }
                case 3: {
                        if (n.Status == 1) {
                            return true;
                        } else if (n.Status == 2 && tna.Level == 1) {
                            return true;
                        } else if (n.Status == 2) {
                            return parentShouldBeUnfilteredByAction;
                        } return false;
                    }
                case 4: {
                        if (n.Status == 3 || n.Status == 5) {
                            return true;
                        } return parentShouldBeUnfilteredByAction;
                    }
                default: return false;
            }
        }

        private void _comboBoxDateFilter_SelectedIndexChanged(object sender, EventArgs e) {
            Refilter(true);
        }
        /// <summary>
        /// Index 1 keeps actions that are Overdue or due today. Indexes 2 and 3 keep due dates from
        /// today through 3 or 7 days ahead, both ends included. If today is the 10th, the 13th
        /// passes index 2, the 14th does not, and an overdue date fails. Indexes 4 and 5 test
        /// BeginDate the same way. A MinValue due date means none and fails indexes 1 to 3, and an
        /// unset start date falls before today and fails 4 and 5.
        /// </summary>
        private bool ShouldBeUnfilteredByDate(Node n) {
            switch (_comboBoxDateFilter.SelectedIndex) {
                case 0: return true;
                case 1:
                    if (n.DueDate == DateTime.MinValue) {
                        return false;
                    } if (n.Overdue || n.DueDate.Date == DateTime.Today.Date) {
                        return true;
                    } return false;
                case 2: {
                        if (n.DueDate == DateTime.MinValue) {
                            return false;
                        }
                        if (n.DueDate.Date >= DateTime.Today.Date && n.DueDate.Date <= DateTime.Today.Date.AddDays(3.0)) {
                            return true;
                        }
                        return false;
                    }
                case 3: {
                        if (n.DueDate == DateTime.MinValue) {
                            return false;
                        } if (n.DueDate.Date >= DateTime.Today.Date && n.DueDate.Date <= DateTime.Today.Date.AddDays(7.0)) {
                            return true;
                        }
                        return false;
                    }
                case 4: {
                        if (n.BeginDate.Date >= DateTime.Today.Date && n.BeginDate.Date <= DateTime.Today.Date.AddDays(3.0)) {
                            return true;
                        }
                        return false;
                    }
                case 5: {
                        if (n.BeginDate.Date >= DateTime.Today.Date && n.BeginDate.Date <= DateTime.Today.Date.AddDays(7.0)) {
                            return true;
                        } return false;
                    }
                default: return false;
            }
        }

        #endregion
        #endregion

        #region Options 

        /// <summary>
        /// Keeps a single Options window, and a second click focuses the open one. Closing it saves
        /// the settings and clears _options so the next click builds a new one.
        /// </summary>
        private void optionsToolStripMenuItem_Click(object sender, EventArgs e) {
            if (_options == null) {
                _options = new Options();
                _options._hideActionsCheckBox.CheckedChanged += new EventHandler(_hideActionsCheckBox_CheckedChanged);
                _options.Disposed += new EventHandler(_options_Disposed);
                _options.Show();
            } else {
                _options.Focus();
            }
        }

        /// <summary>
        /// Toggling hide-until-start redoes every row's height at once, without waiting for the
        /// next filter pass.
        /// </summary>
        private void _hideActionsCheckBox_CheckedChanged(object sender, EventArgs e) {
            foreach (TreeNodeAdv tna in viewTree.AllNodes) {
                SetHeight(tna.Tag as Node, tna);
            }
            if (_model.Nodes.Count > 0) {
                SetImage(_model.Nodes[0]);
            }
        }

        private void _options_Disposed(object sender, EventArgs e) {
            // Settings are written when the Options window is disposed; a failure only shows a
            // message.
            if (!Settings.Save()) {
                MessageBox.Show("There was an error saving the settings.", "Error saving settings.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            _options = null;
        }

        #endregion

        private void exitToolStripMenuItem1_Click(object sender, EventArgs e) {
            Close();
        }

        /// <summary>
        /// Double-clicking the tags starts editing the action text, since tags have no editor of
        /// their own.
        /// </summary>
        private void _tagTextBox_OnMouseDoubleClick(object sender, TreeNodeAdvMouseEventArgs e) {
            _nodeTextBox.BeginEdit();
        }

        /// <summary>
        /// Each label change becomes an undoable EditLabelCommand holding the old and new text.
        /// </summary>
        private void _nodeTextBox_LabelChanging(object sender, LabelChangedEventArgs e) {
            Changed(false);
            CommandPerformed(new EditLabelCommand(this, e.Node, e.OldLabel, e.NewLabel));
        }

        /// <summary>
        /// Delete removes the selection. Ctrl with no other modifier plus F moves focus to the find
        /// box and flashes it.
        /// </summary>
        private void treeView_KeyUp(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Delete) {
                DeletePressed();
            } else if (e.KeyCode == Keys.F && e.Modifiers == Keys.Control) {
                _textboxFind.Focus();
                FlashFindBox();
            }
        }

        /// <summary>
        /// The delete command is built before any row is detached, while the selection still holds
        /// them. Each pass then detaches the first selected row, and the loop runs until the
        /// selection is empty.
        /// </summary>
        private void DeletePressed() {
            if (viewTree.SelectedNodes.Count > 0 && ConfirmDeletes(true)) {
                CommandPerformed(new DeleteNodeCommand(this));

                while (viewTree.SelectedNodes.Count > 0) {
                    Changed(false);
                    Node n = (Node)viewTree.SelectedNodes[0].Tag;
                    n.Parent = null;
                }
            }
        }

        /// <summary>
        /// Asks only when ConfirmOnDelete is set, and returns true otherwise. isSelected chooses
        /// the wording: a count when several rows are selected, the quoted text cut to 100
        /// characters plus '...' for one row, or a general phrase for the startup purge.
        /// </summary>
        private bool ConfirmDeletes(bool isSelected) {
            bool returnValue = true;
            if (Settings.ConfirmOnDelete) {
                string message = "Are you sure you want to delete ";
                Node n;
                if (isSelected) {
                    if (viewTree.SelectedNodes.Count > 1) {
                        message += viewTree.SelectedNodes.Count + " actions?";
                    } else {
                        n = (Node)viewTree.SelectedNodes[0].Tag;
                        if (n.Text.Length > 100) {
                            message += "\"" + n.Text.Substring(0, 100) + "...\"";
                        } else {
                            message += "\"" + n.Text + "\"";
                        }
                    }
                } else {
                    message += "old completed actions?";
                }
                DialogResult dr = MessageBox.Show(message, "Todo Confirm Delete Action",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                returnValue = dr == DialogResult.Yes;
            }
            return returnValue;
        }

        /// <summary>
        /// Same restore path as a left click on the tray icon when the window is hidden.
        /// </summary>
        private void systemTrayRightClickOpen_Click(object sender, EventArgs e) {
            ShowInTaskbar = true;
            WindowState = FormWindowState.Normal;
            Activate();
        }

        private void systemTrayRightClickExit_Click(object sender, EventArgs e) {
            Close();
        }

        /// <summary>
        /// Opens the donation web page with the system's default handler through Process.Start.
        /// </summary>
        private void donateToolStripMenuItem_Click(object sender, EventArgs e) {
            System.Diagnostics.Process.Start("http://www.tasks-app.example/donate.htm");
        }

        /// <summary>
        /// Shows a fixed about box.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e) {
            MessageBox.Show(" Todo Freely - Version 1.0 Beta     \r\n" +
                "Created by Alex Example     \r\n" +
                "    http:\\\\www.tasks-app.example     ",
                "Todo Freely 1.0 Beta", MessageBoxButtons.OK,
                MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
        }


    }
}
