using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Utility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs every test on one STA thread, as the program runs on its UI thread, after the
    /// program's own start-up call Settings.Load.
    /// </summary>
    internal static class Ui
    {
        private static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();

        static Ui()
        {
            Thread thread = new Thread(() =>
            {
                Settings.Load();
                foreach (Action action in Work.GetConsumingEnumerable())
                    action();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action test)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                Work.Add(() =>
                {
                    try { test(); }
                    catch (Exception e) { error = e; }
                    finally
                    {
                        foreach (Form form in new ArrayList(Application.OpenForms))
                            form.Dispose();
                        done.Set();
                    }
                });
                done.Wait();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Starts the to-do window as Program.Main does, with default choices changed by settings,
        /// and the given notes file (none: the first run). With show false the window gets no
        /// handle, so its state stays what the code sets.
        /// </summary>
        public static global::Todo.Todo Start(string notes, Action settings = null, bool show = true)
        {
            Settings.HideActionsUntilStartDate = false;
            Settings.ShowAlertsOnStartup = false;
            Settings.CreateExtraAlerts = true;
            Settings.DeleteDoneActions = -1;
            Settings.ConfirmOnDelete = false;
            Settings.AlertTodaysActions = false;
            Settings.MinimizeToSystemTray = false;
            if (settings != null)
                settings();
            if (notes == null)
                File.Delete(Settings.NotesFile);
            else
                File.WriteAllText(Settings.NotesFile, "<Notes>" + notes + "</Notes>");
            global::Todo.Todo todo = new global::Todo.Todo();
            if (show)
            {
                todo.Show();
                Application.DoEvents();
            }
            return todo;
        }

        /// <summary>
        /// One Note element; children go inside it after the Text, as the program writes them.
        /// </summary>
        public static string Note(string text, int status, string fields = "", string children = "")
        {
            return "<Note><Status>" + status + "</Status>" + fields + "<Text>" + text + "</Text>" + children + "</Note>";
        }

        public static string Date(string name, DateTime date)
        {
            return "<" + name + ">" + date + "</" + name + ">";
        }

        /// <summary>
        /// Answers the next message box with the button of that text, and returns its captions.
        /// </summary>
        public static ArrayList Answer(string button)
        {
            ArrayList captions = new ArrayList();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in new ArrayList(Application.OpenForms))
                {
                    if (!form.GetType().Name.Contains("MessageBox"))
                        continue;
                    timer.Stop();
                    captions.Add(form.Text);
                    foreach (Control control in form.Controls)
                    {
                        if (control is Button && control.Text == button)
                            ((Button)control).PerformClick();
                    }
                }
            };
            timer.Start();
            return captions;
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        /// <summary>
        /// Calls a protected or private method, such as an event raiser.
        /// </summary>
        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
        }

        public static void Click(ToolStripItem item)
        {
            item.PerformClick();
            Application.DoEvents();
        }

        public static global::Todo.Node Node(global::Todo.Todo todo, params int[] path)
        {
            global::Todo.Node node = todo._model.Nodes[path[0]];
            for (int i = 1; i < path.Length; i++)
                node = node.Nodes[path[i]];
            return node;
        }

        /// <summary>
        /// Selects exactly these actions in the tree.
        /// </summary>
        public static TreeNodeAdv Select(global::Todo.Todo todo, params global::Todo.Node[] nodes)
        {
            todo.viewTree.SelectedNode = null;
            TreeNodeAdv last = null;
            foreach (global::Todo.Node node in nodes)
            {
                last = todo.viewTree.FindNodeByTag(node);
                last.IsSelected = true;
            }
            return last;
        }

        /// <summary>
        /// A point inside the row of node: x from the left, the given fraction of its height down.
        /// </summary>
        public static System.Drawing.Point RowPoint(TreeViewAdv tree, TreeNodeAdv node, int x, double fraction = 0.5)
        {
            node.ExpandParents();
            tree.ScrollTo(node);
            int top = -1, bottom = -1;
            for (int y = 0; y < tree.Height; y++)
            {
                if (tree.GetNodeAt(new System.Drawing.Point(x, y)) == node)
                {
                    if (top < 0)
                        top = y;
                    bottom = y;
                }
            }
            Assert.True(top >= 0, "row not shown");
            return new System.Drawing.Point(x, top + (int)((bottom - top) * fraction));
        }

        public static void Mouse(Control control, string raiser, MouseButtons button, System.Drawing.Point point, int clicks = 1)
        {
            Call(control, raiser, new MouseEventArgs(button, clicks, point.X, point.Y, 0));
            Application.DoEvents();
        }

        public static void Key(object control, string raiser, Keys keys)
        {
            Call(control, raiser, new KeyEventArgs(keys));
            Application.DoEvents();
        }
    }
}
