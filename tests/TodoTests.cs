/*
 * Drives the to-do window end to end. Each test starts a window from a notes document built with
 * Ui.Note, which takes text, a status number, optional tags or dates and child notes. The test
 * then acts on the window through its menu items, keys, mouse events and protected handlers called
 * by name. It checks the Node model, which Ui.Node reaches by child indexes, along with the tree
 * rows, the title bar and the settings file. The list returned by Ui.Answer is compared with the
 * captions of the message boxes that appear.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using Todo;
using Utility;
using Xunit;
using TodoForm = Todo.Todo;

namespace Tests
{
    /// <summary>
    /// One test a job of the to-do program, through the window as Program.Main builds it.
    /// </summary>
    public class TodoTests
    {
        private static readonly DateTime Today = DateTime.Today;

        /// <summary>
        /// This finds the tree row whose Tag is the given model node.
        /// </summary>
        private static TreeNodeAdv View(TodoForm todo, Node node)
        {
            return todo.viewTree.FindNodeByTag(node);
        }

        private static string[] Texts(Node parent)
        {
            return parent.Nodes.Select(n => n.Text).ToArray();
        }

        /// <summary>
        /// These are the model's top-level texts. They include the placeholder node that the
        /// filters append when nothing matches.
        /// </summary>
        private static string[] TopTexts(TodoForm todo)
        {
            return todo._model.Nodes.Select(n => n.Text).ToArray();
        }

        /// <summary>
        /// The actions whose rows the filters leave shown.
        /// </summary>
        private static string[] Shown(TodoForm todo)
        {
            // A row counts as shown when its height is above zero. AllNodes visits child rows too,
            // in tree order.
            return todo.viewTree.AllNodes.Where(n => n.Height > 0).Select(n => ((Node)n.Tag).Text).ToArray();
        }

        private static TextBox Editor(TodoForm todo)
        {
            // Single throws unless the in-place editor is the tree's one TextBox child.
            return todo.viewTree.Controls.OfType<TextBox>().Single();
        }

        private static void Menu(TodoForm todo, string item)
        {
            Ui.Click(Ui.Get<ToolStripItem>(todo, item));
        }

        [Fact]
        public void FirstRunWritesTheTutorialAndLaterRunsLoadTheSavedFile()
        {
            Ui.Run(() =>
            {
                // With no saved notes, the window writes the seven-step tutorial to the notes
                // file. Step 1 has three children.
                TodoForm todo = Ui.Start(null);
                Assert.True(File.Exists(Settings.NotesFile));
                Assert.Equal(7, todo._model.Nodes.Count);
                Assert.Equal("Step 1.  Create an action", todo._model.Nodes[0].Text);
                Assert.Equal("Step 7.  Finish", todo._model.Nodes[6].Text);
                Assert.Equal(3, todo._model.Nodes[0].Nodes.Count);
                Assert.Equal(7, todo.viewTree.Root.Children.Count);
                // The first window is disposed before a second one is started from saved notes.
                todo.Dispose();

                DateTime due = Today.AddDays(2);
                // Tags are stored with surrounding commas (",home,work,") and displayed as "home,
                // work". The child is due in two days.
                todo = Ui.Start(Ui.Note("Parent", 1, "<Tags>,home,work,</Tags>", Ui.Note("Child", 4, Ui.Date("DueDate", due)))
                    + Ui.Note("Second", 3));
                Node parent = Ui.Node(todo, 0), child = Ui.Node(todo, 0, 0);
                Assert.Equal(new[] { "Parent", "Second" }, TopTexts(todo));
                Assert.Equal(new object[] { 1, "home, work", "Child", 4, due, 3 },
                    new object[] { parent.Status, parent.TagsDisplay, child.Text, child.Status, child.DueDate, Ui.Node(todo, 1).Status });
                // The hidden root is at level 0 and top-level rows at level 1, so the child is at
                // level 2.
                Assert.Equal(2, View(todo, child).Level);
                // Each tag found in the loaded notes gets a button on the tag bar.
                Assert.Contains("work", Ui.Get<ToolStrip>(todo, "_tagBar").Items.OfType<ToolStripButton>().Select(b => b.Text));
            });
        }

        [Fact]
        public void NewActionAndSubActionOpenTheEditor()
        {
            Ui.Run(() =>
            {
                TodoForm todo = Ui.Start(Ui.Note("One", 2) + Ui.Note("Two", 2));
                // One is selected first, so the new sub-action becomes its child.
                Ui.Select(todo, Ui.Node(todo, 0));
                Menu(todo, "newSubnoteToolStripMenuItem");
                Node added = Ui.Node(todo, 0, 0);
                // A new action starts with the text "New Action." and status 2. It becomes the
                // selected row, with the editor already open.
                Assert.Equal("New Action.", added.Text);
                Assert.Equal(2, added.Status);
                Assert.Same(added, todo.viewTree.SelectedNode.Tag);
                Assert.True(Editor(todo).Visible);

                // The selection is now the sub-action under One, so the new action is added as its
                // sibling, and One ends up with two children.
                Menu(todo, "newNoteToolStripMenuItem");
                Assert.Equal(new[] { "New Action.", "New Action." }, Texts(Ui.Node(todo, 0)));

                // A double click on the blank space below the rows adds a top-level action.
                Point blank = new Point(50, todo.viewTree.Height - 10);
                // The press is sent before the double click, as a real click does. With no row
                // under the point, the new action is added at top level after Two.
                Ui.Mouse(todo.viewTree, "OnMouseDown", MouseButtons.Left, blank);
                Ui.Mouse(todo.viewTree, "OnMouseDoubleClick", MouseButtons.Left, blank, 2);
                Assert.Equal(new[] { "One", "Two", "New Action." }, TopTexts(todo));
            });
        }

        [Fact]
        public void EditActionChangesTheTextInPlaceAndUndoes()
        {
            Ui.Run(() =>
            {
                TodoForm todo = Ui.Start(Ui.Note("Old text", 2));
                Node node = Ui.Node(todo, 0);
                // The row is kept for the double click on its text later on.
                TreeNodeAdv row = Ui.Select(todo, node);
                Menu(todo, "editToolStripMenuItem");
                TextBox editor = Editor(todo);
                Assert.Equal("Old text", editor.Text);
                editor.Text = "New text";
                // Enter commits the text and closes the editor. The title gains a trailing "*" to
                // mark unsaved changes.
                Ui.Key(editor, "OnKeyDown", Keys.Enter);
                Assert.Equal("New text", node.Text);
                Assert.False(editor.Visible);
                Assert.EndsWith("*", todo.Text);

                // Undo restores the old text and redo puts the new text back.
                Menu(todo, "undoToolStripMenuItem");
                Assert.Equal("Old text", node.Text);
                Menu(todo, "redoToolStripMenuItem");
                Assert.Equal("New text", node.Text);

                // A double click on the text edits it too; Escape leaves it as it was.
                Point text = Ui.RowPoint(todo.viewTree, row, 60);
                Ui.Mouse(todo.viewTree, "OnMouseDoubleClick", MouseButtons.Left, text, 2);
                Assert.True(editor.Visible);
                editor.Text = "Dropped";
                // Escape closes the editor and discards "Dropped".
                Ui.Key(editor, "OnKeyDown", Keys.Escape);
                Assert.Equal("New text", node.Text);
            });
        }

        [Fact]
        public void DeleteAsksWhenConfirmingAndUndoPutsActionsBackInPlace()
        {
            Ui.Run(() =>
            {
                // The action passed to Ui.Start turns on ConfirmOnDelete for this window.
                TodoForm todo = Ui.Start(Ui.Note("A", 2) + Ui.Note("B", 2) + Ui.Note("C", 2) + Ui.Note("D", 2),
                    () => Settings.ConfirmOnDelete = true);
                // D is selected before B, so the rows come later sibling first.
                Ui.Select(todo, Ui.Node(todo, 3), Ui.Node(todo, 1));
                // The confirm box is answered No, so the Delete key leaves all four actions.
                ArrayList captions = Ui.Answer("No");
                Ui.Key(todo.viewTree, "OnKeyUp", Keys.Delete);
                Assert.Equal(new[] { "Todo Confirm Delete Action" }, captions.Cast<string>());
                Assert.Equal(4, todo._model.Nodes.Count);

                Ui.Answer("Yes");
                // With Yes as the answer, B and D go and the selection is left empty.
                Menu(todo, "deleteActionToolStripMenuItem");
                Assert.Equal(new[] { "A", "C" }, TopTexts(todo));
                Assert.Empty(todo.viewTree.SelectedNodes);

                // Undo puts both actions back at their old indexes.
                Menu(todo, "undoToolStripMenuItem");
                Assert.Equal(new[] { "A", "B", "C", "D" }, TopTexts(todo));

                // Captured later sibling first, as a selection made in that order gives them.
                DeleteNodeCommand delete = new DeleteNodeCommand(todo, new[] { View(todo, Ui.Node(todo, 3)), View(todo, Ui.Node(todo, 1)) });
                // After the redo, only A and C remain. D's old index 3 exists only once B is back
                // at index 1, so the final order shows that the restore does not depend on the
                // order the rows were captured in.
                delete.Redo();
                delete.Undo();
                Assert.Equal(new[] { "A", "B", "C", "D" }, TopTexts(todo));
            });
        }

        [Fact]
        public void StatusMenuSetsStatusAndDoneStampsTheCompletedDate()
        {
            Ui.Run(() =>
            {
                TodoForm todo = Ui.Start(Ui.Note("A", 2));
                Node node = Ui.Node(todo, 0);
                TreeNodeAdv row = Ui.Select(todo, node);
                // A click 26 pixels into the row falls on the status icon. It opens the icon menu,
                // with the clicked row in its Tag.
                Ui.Mouse(todo.viewTree, "OnMouseClick", MouseButtons.Left, Ui.RowPoint(todo.viewTree, row, 26));
                Assert.Same(row, Ui.Get<ContextMenuStrip>(todo, "iconMenu").Tag);

                // Done sets status 4, stamps today as the completed date and switches the row
                // image to the done image.
                Menu(todo, "doneToolStripMenuItem");
                Assert.Equal(4, node.Status);
                Assert.Equal(Today, node.CompletedDate);
                Assert.Same(Ui.Get<Image>(todo, "done"), node.Image);

                // Undo returns to status 2, DateTime.MinValue (no completed date) and the action
                // image.
                Menu(todo, "undoToolStripMenuItem");
                Assert.Equal(2, node.Status);
                Assert.Equal(DateTime.MinValue, node.CompletedDate);
                Assert.Same(Ui.Get<Image>(todo, "action"), node.Image);

                Menu(todo, "redoToolStripMenuItem");
                Assert.Equal(4, node.Status);
                Assert.Equal(Today, node.CompletedDate);
            });
        }

        [Fact]
        public void DatePopUpSetsAndRemovesStartAndDueDates()
        {
            Ui.Run(() =>
            {
                TodoForm todo = Ui.Start(Ui.Note("A", 2));
                Node node = Ui.Node(todo, 0);
                TreeNodeAdv row = Ui.Select(todo, node);
                // The start column follows column 0, so an x 10 pixels past column 0's width lands
                // in it. Adding column 1's width gives the same offset in the due column.
                int start = todo.viewTree.Columns[0].Width + 10, due = start + todo.viewTree.Columns[1].Width;

                Ui.Mouse(todo.viewTree, "OnMouseClick", MouseButtons.Left, Ui.RowPoint(todo.viewTree, row, due));
                NodeDateTimePicker pick = Ui.Get<NodeDateTimePicker>(todo, "_duePick");
                DateTime day = Today.AddDays(3);
                // Raising the calendar's date event acts like a user picking a day three days
                // ahead. It sets DueDate and its short-date text, and disposes the pop-up.
                Ui.Call(pick.Calendar, "OnDateSelected", new DateRangeEventArgs(day, day));
                Assert.Equal(day, node.DueDate);
                Assert.Equal(day.ToShortDateString(), node.DueDateFormatted);
                Assert.True(pick.IsDisposed);

                Ui.Mouse(todo.viewTree, "OnMouseClick", MouseButtons.Left, Ui.RowPoint(todo.viewTree, row, start));
                Ui.Call(Ui.Get<NodeDateTimePicker>(todo, "_beginPick").Calendar, "OnDateSelected", new DateRangeEventArgs(Today, Today));
                Assert.Equal(Today, node.BeginDate);

                Ui.Mouse(todo.viewTree, "OnMouseClick", MouseButtons.Left, Ui.RowPoint(todo.viewTree, row, start));
                // The no-date button clears the start date, so its formatted text becomes empty.
                Ui.Get<NodeDateTimePicker>(todo, "_beginPick").NoDate.PerformClick();
                Assert.Equal("", node.BeginDateFormatted);

                // Undo brings the start date back to today and redo clears it again.
                Menu(todo, "undoToolStripMenuItem");
                Assert.Equal(Today, node.BeginDate);

                Menu(todo, "redoToolStripMenuItem");
                Assert.Equal("", node.BeginDateFormatted);
            });
        }

        [Fact]
        public void DueDateCellIsRedWhenOverdueAndYellowWhenDueToday()
        {
            Ui.Run(() =>
            {
                DateTime yesterday = Today.AddDays(-1);
                TodoForm todo = Ui.Start(Ui.Note("Late", 2, Ui.Date("DueDate", yesterday)) + Ui.Note("Today", 2, Ui.Date("DueDate", Today))
                    + Ui.Note("Later", 2, Ui.Date("DueDate", Today.AddDays(1)), Ui.Note("Late child", 2, Ui.Date("DueDate", yesterday))));
                // This runs the form's draw handler for a row's due cell and returns the
                // background brush that the handler chose.
                Func<Node, Brush> fill = node =>
                {
                    DrawEventArgs args = new DrawEventArgs(View(todo, node), todo.viewTree.Font, Color.Black);
                    Ui.Call(todo, "_nodeTextBox_DrawText", Ui.Get<NodeTextBox>(todo, "_dueDate"), args);
                    return args.BackgroundBrush;
                };
                // An overdue row gets the past-due brush and a row due today the today brush. A
                // row due tomorrow gets none, while its overdue child still gets the past-due
                // brush.
                Assert.Same(Settings.PastDueBrush, fill(Ui.Node(todo, 0)));
                Assert.Same(Settings.TodayDueBrush, fill(Ui.Node(todo, 1)));
                Assert.Null(fill(Ui.Node(todo, 2)));
                Assert.Same(Settings.PastDueBrush, fill(Ui.Node(todo, 2, 0)));
            });
        }

        [Fact]
        public void TagsAreCreatedToggledAndFilterTheTree()
        {
            Ui.Run(() =>
            {
                TodoForm todo = Ui.Start(Ui.Note("A", 2) + Ui.Note("B", 2));
                Node a = Ui.Node(todo, 0);
                Ui.Select(todo, a);
                ToolStripDropDown tags = Ui.Get<ToolStripMenuItem>(todo, "editTagsToolStripMenuItem").DropDown;
                // The last item in the tag drop-down is the box for typing a new tag.
                ToolStripTextBox box = (ToolStripTextBox)tags.Items[tags.Items.Count - 1];
                box.Text = "work\r\n";
                // Releasing Return in the box adds "work" to the selected action. It is stored as
                // ",work," and displayed without the commas.
                Ui.Key(box, "OnKeyUp", Keys.Return);
                Assert.Equal(",work,", a.Tags);
                Assert.Equal("work", a.TagsDisplay);

                ToolStripButton button = Ui.Get<ToolStrip>(todo, "_tagBar").Items.OfType<ToolStripButton>().Single(b => b.Text == "work");
                // The tag button works as a toggle: the first click shows only actions with the
                // tag, and the second shows every action again.
                Ui.Click(button);
                Assert.Equal(new[] { "A" }, Shown(todo));
                Ui.Click(button);
                Assert.Equal(new[] { "A", "B" }, Shown(todo));

                // Clicking the tag's menu item removes it from the selected action, and undo puts
                // it back.
                Ui.Click(tags.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "work"));
                Assert.Equal("", a.TagsDisplay);
                Menu(todo, "undoToolStripMenuItem");
                Assert.Equal("work", a.TagsDisplay);
            });
        }

        [Fact]
        public void ActionAndDateFiltersShowMatchesOrThePlaceholder()
        {
            Ui.Run(() =>
            {
                TodoForm todo = Ui.Start(Ui.Note("Next", 1) + Ui.Note("Plain", 2, "", Ui.Note("Due today", 2, Ui.Date("DueDate", Today)))
                    + Ui.Note("Later", 2, Ui.Date("DueDate", Today.AddDays(10))));
                ToolStripComboBox actions = Ui.Get<ToolStripComboBox>(todo, "_comboboxActionFilter");
                ToolStripComboBox dates = Ui.Get<ToolStripComboBox>(todo, "_comboBoxDateFilter");
                // Action filter 1 leaves only "Next", the one action with status 1.
                actions.SelectedIndex = 1;
                Assert.Equal(new[] { "Next" }, Shown(todo));
                actions.SelectedIndex = 0;
                // Date filter 1 keeps "Due today" along with its parent Plain, which is expanded
                // so the match is visible. "Later", due in ten days, is hidden.
                dates.SelectedIndex = 1;
                Assert.Equal(new[] { "Plain", "Due today" }, Shown(todo));
                Assert.True(View(todo, Ui.Node(todo, 1)).IsExpanded);

                // Action filter 2 together with date filter 1 matches nothing. A placeholder node
                // is added at the end of the top level, and the tree is disabled.
                actions.SelectedIndex = 2;
                Assert.Equal("There are no actions that match those filters.", todo._model.Nodes.Last().Text);
                Assert.False(todo.viewTree.Enabled);
                // Clearing both filters removes the placeholder and re-enables the tree.
                dates.SelectedIndex = 0;
                actions.SelectedIndex = 0;
                Assert.Equal(new[] { "Next", "Plain", "Later" }, TopTexts(todo));
                Assert.True(todo.viewTree.Enabled);
            });
        }

        [Fact]
        public void FindHighlightsMatchingActionsAndCtrlFFlashesTheBox()
        {
            Ui.Run(() =>
            {
                TodoForm todo = Ui.Start(Ui.Note("Buy milk", 2) + Ui.Note("Garden", 2, "", Ui.Note("Water with MILK", 2)) + Ui.Note("Other", 2));
                ToolStripTextBox find = Ui.Get<ToolStripTextBox>(todo, "_textboxFind");
                find.Text = "milk";
                // A key release in the find box runs the search. The match ignores case, so "milk"
                // finds "MILK". Garden is shown as a parent but is not highlighted.
                Ui.Key(find, "OnKeyUp", Keys.K);
                Assert.Equal(new[] { "Buy milk", "Garden", "Water with MILK" }, Shown(todo));
                Assert.Equal(new[] { true, false, true }, new[] { Ui.Node(todo, 0).Highlighted, Ui.Node(todo, 1).Highlighted, Ui.Node(todo, 1, 0).Highlighted });

                // White is set first so that the highlight colour can only come from Ctrl+F.
                find.BackColor = Color.White;
                Ui.Key(todo.viewTree, "OnKeyUp", Keys.Control | Keys.F);
                Assert.Equal(Settings.HighlightColor, find.BackColor);
            });
        }

        private static void Drop(TodoForm todo, object data, Point point)
        {
            // DragEventArgs takes screen coordinates, so the point in the tree is converted.
            Point screen = todo.viewTree.PointToScreen(point);
            Ui.Call(todo.viewTree, "OnDragDrop", new DragEventArgs(new DataObject(data), 0, screen.X, screen.Y,
                DragDropEffects.Move, DragDropEffects.Move));
        }

        [Fact]
        public void DragAndDropMovesActionsInsideOrBeforeAnotherAndUndoes()
        {
            Ui.Run(() =>
            {
                TodoForm todo = Ui.Start(Ui.Note("A", 2) + Ui.Note("B", 2) + Ui.Note("C", 2));
                Node a = Ui.Node(todo, 0), b = Ui.Node(todo, 1);
                TreeNodeAdv c = Ui.Select(todo, Ui.Node(todo, 2));
                // A drop 60 pixels into A's row places C inside A as its child.
                Drop(todo, new[] { c }, Ui.RowPoint(todo.viewTree, View(todo, a), 60));
                Assert.Equal(new[] { "A", "B" }, TopTexts(todo));
                Assert.Equal(new[] { "C" }, Texts(a));

                // Undo puts C back at top level, and the same row object stands for it again.
                Menu(todo, "undoToolStripMenuItem");
                Assert.Equal(new[] { "A", "B", "C" }, TopTexts(todo));
                Assert.Same(c, View(todo, (Node)c.Tag));

                // The extra 0.1 moves the drop point within B's row, and C is placed before B
                // instead of inside it, giving A, C, B.
                Drop(todo, new[] { c }, Ui.RowPoint(todo.viewTree, View(todo, b), 60, 0.1));
                Assert.Equal(new[] { "A", "C", "B" }, TopTexts(todo));

                // Data that is a string rather than rows is ignored, so the order stays A, C, B.
                Drop(todo, "a file", Ui.RowPoint(todo.viewTree, View(todo, b), 60));
                Assert.Equal(new[] { "A", "C", "B" }, TopTexts(todo));
            });
        }

        [Fact]
        public void UndoAndRedoMoveTheStarWithTheSavePoint()
        {
            Ui.Run(() =>
            {
                TodoForm todo = Ui.Start(Ui.Note("A", 2));
                Ui.Select(todo, Ui.Node(todo, 0));
                // A change adds the star. Undoing back to the saved state removes it, and redo
                // adds it again.
                Menu(todo, "newNoteToolStripMenuItem");
                Assert.Equal("Todo Freely*", todo.Text);
                Menu(todo, "undoToolStripMenuItem");
                Assert.Equal("Todo Freely", todo.Text);
                Assert.Equal(new[] { "A" }, TopTexts(todo));
                Menu(todo, "redoToolStripMenuItem");
                Assert.Equal("Todo Freely*", todo.Text);
                Assert.Equal(new[] { "A", "New Action." }, TopTexts(todo));

                // Saving moves the save point here. Undoing past it now shows the star, and redo
                // returns to the saved, starless state.
                Menu(todo, "saveToolStripMenuItem1");
                Assert.Equal("Todo Freely", todo.Text);
                Menu(todo, "undoToolStripMenuItem");
                Assert.Equal("Todo Freely*", todo.Text);
                Menu(todo, "redoToolStripMenuItem");
                Assert.Equal("Todo Freely", todo.Text);
            });
        }

        [Fact]
        public void SaveWritesTheFileAndClosingAsksToSaveChanges()
        {
            Ui.Run(() =>
            {
                TodoForm todo = Ui.Start(Ui.Note("A", 2));
                // This counts the new actions written to the notes file.
                Func<int> saved = () => Regex.Matches(File.ReadAllText(Settings.NotesFile), "New Action").Count;
                Ui.Select(todo, Ui.Node(todo, 0));
                Menu(todo, "newNoteToolStripMenuItem");
                Menu(todo, "saveToolStripMenuItem1");
                Assert.Equal(1, saved());

                string notesFile = Settings.NotesFile;
                // Saving to a path in a folder that does not exist fails. The error box appears
                // and the star stays. The real path is restored in finally so later saves still
                // work.
                Settings.NotesFile = notesFile + ".missing/notes.xml";
                Menu(todo, "newNoteToolStripMenuItem");
                ArrayList errors = Ui.Answer("OK");
                try
                {
                    Menu(todo, "saveToolStripMenuItem1");
                }
                finally
                {
                    Settings.NotesFile = notesFile;
                }
                Assert.Equal(new[] { "Error saving file." }, errors.Cast<string>());
                Assert.Equal("Todo Freely*", todo.Text);

                Menu(todo, "newNoteToolStripMenuItem");
                // Closing with unsaved changes asks whether to save. Cancel keeps the window open,
                // and Yes saves and closes it, leaving three new actions in the file.
                ArrayList captions = Ui.Answer("Cancel");
                todo.Close();
                Assert.Equal(new[] { "Save Changes?" }, captions.Cast<string>());
                Assert.False(todo.IsDisposed);

                Ui.Answer("Yes");
                todo.Close();
                Assert.True(todo.IsDisposed);
                Assert.Equal(3, saved());
            });
        }

        private static string Alerts(TodoForm todo)
        {
            AlertIcon icon = Ui.Get<AlertIcon>(todo, "_alertIcon");
            // The text is trimmed so that only the count is compared.
            return icon.Text.Trim();
        }

        [Fact]
        public void AlertsCountDueActionsAndNextActionsAndTheOptionsAddOthers()
        {
            DateTime yesterday = Today.AddDays(-1);
            string notes = Ui.Note("Action due", 2, Ui.Date("DueDate", yesterday)) + Ui.Note("Next due today", 1, Ui.Date("DueDate", Today))
                + Ui.Note("On hold due", 3, Ui.Date("DueDate", yesterday)) + Ui.Note("Someday due", 5, Ui.Date("DueDate", yesterday))
                + Ui.Note("Done due", 4, Ui.Date("DueDate", yesterday)) + Ui.Note("Due later", 2, Ui.Date("DueDate", Today.AddDays(1)))
                + Ui.Note("Starts today", 2, Ui.Date("BeginDate", Today)) + Ui.Note("No dates", 2);
            Ui.Run(() =>
            {
                // With the same eight notes, the count is 2 with extra alerts off and 4 with the
                // defaults. Turning on today's actions makes it 5.
                Assert.Equal("2", Alerts(Ui.Start(notes, () => Settings.CreateExtraAlerts = false)));
                Assert.Equal("4", Alerts(Ui.Start(notes)));
                Assert.Equal("5", Alerts(Ui.Start(notes, () => Settings.AlertTodaysActions = true)));
            });
        }

        [Fact]
        public void AlertWindowOnStartUpListsAlertsAndViewActionShowsTheAction()
        {
            Ui.Run(() =>
            {
                DateTime yesterday = Today.AddDays(-1);
                TodoForm todo = Ui.Start(Ui.Note("Parent", 2, "", Ui.Note("Late child", 2, Ui.Date("DueDate", yesterday))),
                    () => Settings.ShowAlertsOnStartup = true);
                // The loaded handler is called by name. With ShowAlertsOnStartup on, it opens the
                // alert window.
                Ui.Call(todo, "OnLoaded", todo, EventArgs.Empty);
                AlertDisplay display = Application.OpenForms.OfType<AlertDisplay>().Single();
                ListViewItem item = Ui.Get<ListView>(display, "_list").Items[0];
                Assert.Equal(new[] { "Late child", "Due " + yesterday.ToShortDateString() }, new[] { item.Text, item.SubItems[1].Text });

                // View Action expands the parent and selects the overdue child.
                Ui.Get<Button>(display, "_viewAction").PerformClick();
                Assert.True(View(todo, Ui.Node(todo, 0)).IsExpanded);
                Assert.Same(Ui.Node(todo, 0, 0), todo.viewTree.SelectedNode.Tag);
            });
        }

        [Fact]
        public void OptionsWindowWritesTheChoicesAndHidesActionsUntilTheirStartDate()
        {
            Ui.Run(() =>
            {
                TodoForm todo = Ui.Start(Ui.Note("Now", 2) + Ui.Note("Future", 2, Ui.Date("BeginDate", Today.AddDays(5))));
                Menu(todo, "optionsToolStripMenuItem");
                Options options = Ui.Get<Options>(todo, "_options");
                // Checking the hide box takes effect at once: "Future", which starts in five days,
                // disappears.
                options._hideActionsCheckBox.Checked = true;
                Assert.Equal(new[] { "Now" }, Shown(todo));

                foreach (string box in new[] { "checkAlerts", "_confirmOnDelete", "_alertTodayActions", "minimizeCheckBox", "deleteActionsCheck" })
                    Ui.Get<CheckBox>(options, box).Checked = true;
                Ui.Get<CheckBox>(options, "_createExtraAlerts").Checked = false;
                Ui.Get<NumericUpDown>(options, "deleteActionsNumeric").Value = 5;
                // The close is processed by DoEvents. After it the form's field is cleared, and
                // the seven choices are written in fixed key order.
                options.Close();
                Application.DoEvents();
                Assert.Null(Ui.Get<Options>(todo, "_options"));
                string file = Path.Combine(Path.GetDirectoryName(typeof(Settings).Assembly.Location), "ToDoSettings.txt");
                Assert.Equal(new[] { "hide_actions_until_start_date:True", "create_extra_alerts:False", "show_alerts_on_startup:True",
                    "delete_done_actions:5", "confirm_delete:True", "alert_today_actions:True", "minimize_system_tray:True" }, File.ReadAllLines(file));
            });
        }

        [Fact]
        public void StartUpDeletesCompletedActionsOlderThanTheChosenDays()
        {
            Ui.Run(() =>
            {
                // The answer is given before Ui.Start because the deletion message appears while
                // the window starts.
                ArrayList captions = Ui.Answer("OK");
                // With seven days chosen, the action done ten days ago is deleted and the one done
                // two days ago is kept. The deletion marks the notes unsaved and can be undone.
                TodoForm todo = Ui.Start(Ui.Note("Old done", 4, Ui.Date("CompletedDate", Today.AddDays(-10)))
                    + Ui.Note("Recent done", 4, Ui.Date("CompletedDate", Today.AddDays(-2))) + Ui.Note("Open", 2),
                    () => Settings.DeleteDoneActions = 7);
                Assert.Equal(new[] { "Todo Deleted Action" }, captions.Cast<string>());
                Assert.Equal(new[] { "Recent done", "Open" }, TopTexts(todo));
                Assert.EndsWith("*", todo.Text);
                Menu(todo, "undoToolStripMenuItem");
                Assert.Equal(3, todo._model.Nodes.Count);
            });
        }

        [Fact]
        public void MinimizingWithTheTrayOptionLeavesTheTaskbarUntilOpenedFromTheTray()
        {
            Ui.Run(() =>
            {
                TodoForm todo = Ui.Start(Ui.Note("A", 2), () => Settings.MinimizeToSystemTray = true, false);
                NotifyIcon icon = Ui.Get<NotifyIcon>(todo, "_systemTrayIcon");
                Assert.Same(Settings.TodoIcon, icon.Icon);
                todo.WindowState = FormWindowState.Minimized;
                // A resize while minimized removes the window from the taskbar.
                Ui.Call(todo, "OnResize", EventArgs.Empty);
                Assert.False(todo.ShowInTaskbar);

                // A left click on the tray icon restores the window and shows it in the taskbar. A
                // second click minimizes it again.
                Ui.Call(icon, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                Assert.True(todo.ShowInTaskbar);
                Assert.Equal(FormWindowState.Normal, todo.WindowState);
                Ui.Call(icon, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                Assert.Equal(FormWindowState.Minimized, todo.WindowState);
                Ui.Call(todo, "OnResize", EventArgs.Empty);
                Assert.False(todo.ShowInTaskbar);

                // The tray menu's Open item restores the window as well.
                Menu(todo, "systemTrayRightClickOpen");
                Assert.True(todo.ShowInTaskbar);
                Assert.Equal(FormWindowState.Normal, todo.WindowState);
            });
        }
    }
}
