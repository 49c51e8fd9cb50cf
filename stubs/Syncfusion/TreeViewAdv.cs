// Stand-in for Syncfusion's WPF TreeViewAdv (Syncfusion.Windows.Tools.Controls), which needs a paid
// licence and which no package registry here serves. Written from what 001_TreeViewAdv calls:
// the control in XAML, ClearSelection() and a two-way SelectedTreeItem property.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Threading;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.Tools.Controls")]

namespace Syncfusion.Windows.Tools.Controls
{
    public class TreeViewAdv : TreeView
    {
        public static readonly DependencyProperty SelectedTreeItemProperty = DependencyProperty.Register(
            nameof(SelectedTreeItem), typeof(object), typeof(TreeViewAdv),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedTreeItemChanged));

        // Target of a throw-away binding that reads a data item's children through its template.
        private static readonly DependencyProperty ProbeItemsProperty = DependencyProperty.RegisterAttached(
            "ProbeItems", typeof(IEnumerable), typeof(TreeViewAdv));

        // Set while one side (SelectedTreeItem or the selected container) updates the other.
        private bool syncing;

        public object SelectedTreeItem
        {
            get { return GetValue(SelectedTreeItemProperty); }
            set { SetValue(SelectedTreeItemProperty, value); }
        }

        public void ClearSelection()
        {
            TreeViewItem container = ContainerOf(SelectedItem, false);
            if (container != null)
                container.IsSelected = false;
        }

        protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
        {
            base.OnSelectedItemChanged(e);
            if (!syncing)
            {
                syncing = true;
                SetCurrentValue(SelectedTreeItemProperty, SelectedItem);
                syncing = false;
            }
        }

        private static void OnSelectedTreeItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TreeViewAdv tree = (TreeViewAdv)d;
            if (!tree.syncing)
                tree.Select(e.NewValue, 0);
        }

        private void Select(object item, int attempt)
        {
            if (item == null)
            {
                ClearSelection();
                return;
            }
            TreeViewItem container = ContainerOf(item, true);
            if (container != null)
            {
                syncing = true;
                container.IsSelected = true;
                syncing = false;
                container.BringIntoView();
            }
            else if (attempt < 10)
            {
                // Try again (at most 10 times) after the pending layout pass (Render runs before Loaded),
                // which generates the containers of the parents just expanded or of items just added.
                Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
                {
                    if (Equals(SelectedTreeItem, item))
                        Select(item, attempt + 1);
                }));
            }
        }

        // Follows the data path to item through the containers; with expand, opens its ancestors on the
        // way. Null when item is not in the tree or a container on the path is not generated yet.
        private TreeViewItem ContainerOf(object item, bool expand)
        {
            List<object> path = new List<object>();
            if (item == null || !FindPath(Items, item, path))
                return null;
            ItemsControl parent = this;
            TreeViewItem container = null;
            for (int i = 0; i < path.Count; i++)
            {
                container = parent.ItemContainerGenerator.ContainerFromItem(path[i]) as TreeViewItem;
                if (container == null)
                    return null;
                if (expand && i < path.Count - 1)
                    container.IsExpanded = true;
                parent = container;
            }
            return container;
        }

        // Depth-first search of the data, so it also finds items whose containers do not exist yet.
        private bool FindPath(IEnumerable items, object item, List<object> path)
        {
            if (items == null)
                return false;
            foreach (object data in items)
            {
                path.Add(data);
                if (Equals(data, item) || FindPath(ChildrenOf(data), item, path))
                    return true;
                path.RemoveAt(path.Count - 1);
            }
            return false;
        }

        // Evaluates the ItemsSource binding of the item's implicit HierarchicalDataTemplate (found by the
        // item's own type, as the window declares them) on a probe element.
        private IEnumerable ChildrenOf(object data)
        {
            HierarchicalDataTemplate template = TryFindResource(new DataTemplateKey(data.GetType())) as HierarchicalDataTemplate;
            if (template?.ItemsSource == null)
                return null;
            FrameworkElement probe = new FrameworkElement { DataContext = data };
            BindingOperations.SetBinding(probe, ProbeItemsProperty, template.ItemsSource);
            return probe.GetValue(ProbeItemsProperty) as IEnumerable;
        }
    }
}
