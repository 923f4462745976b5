/*
 * Code-behind for a WPF control that keeps a tree of ExtractItem check boxes in step with a
 * select-all box and an invert box, and passes start, stop and exit requests from a progress
 * control to AutoForensicsViewModel. Each handler looks up the view model through GetViewModel
 * instead of keeping it in a field. On load the first group is selected and its children are
 * copied into ItemsSource. After an item is clicked or the selection is inverted, the select-all
 * box is recomputed from the items nested under GroupsSource.
 */
#region Using Namespaces
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Wpf.Control.XlyControls;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.Presentation.Core.Control;
using DORREVEX.XDD.Control;
#endregion

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// DynamicForensics.xaml 的交互逻辑
    /// </summary>
    public partial class DynamicForensics : UserControl
    {
        public DynamicForensics()
        {
            InitializeComponent();
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            ExtractItem item = cb.DataContext as ExtractItem;

            // Passes SetChecked accessors for the check state, the children (null when the item is
            // null) and the parent, so the shared logic can reach items both above and below the
            // clicked one.
            ViewControlLogic.Single.SetChecked(item, cb.IsChecked.Value,
                (d, v) => d.Checked = v,
                d => d.Checked,
                d => d == null ? null : d.Items,
                d => d.Parent);

            AutoForensicsViewModel vm = this.GetViewModel<AutoForensicsViewModel>();
            // Only Checked == true passes the test, so an item whose nullable Checked is null
            // leaves the select-all box unchecked.
            cbAll.IsChecked = vm.GroupsSource.AllEx(p => p.Items, q => q.Checked == true);
        }

        private void cbAll_Click(object sender, RoutedEventArgs e)
        {
            // A select-all click clears the invert box so the two boxes do not look active
            // together.
            cbAnti.IsChecked = false;
            AutoForensicsViewModel vm = this.GetViewModel<AutoForensicsViewModel>();
            bool value = cbAll.IsChecked.Value;
            vm.GroupsSource.SetValueEx(p => p.Items, q => {
                q.Checked = value;
            });
        }

        private void cbAnti_Click(object sender, RoutedEventArgs e)
        {
            AutoForensicsViewModel vm = this.GetViewModel<AutoForensicsViewModel>();
            vm.GroupsSource.SetValueEx(p => p.Items, q =>
            {
                // Checked is nullable: true becomes false and false becomes true, while null is
                // left unchanged.
                if (q.Checked == true)
                {
                    q.Checked = false;
                }
                else if (q.Checked == false)
                {
                    q.Checked = true;
                }
            });
            cbAll.IsChecked = vm.GroupsSource.AllEx(p => p.Items, q => q.Checked == true);
        }

        #region Command
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoForensicsViewModel vm = this.GetViewModel<AutoForensicsViewModel>();
            cbAll.IsChecked = vm.GroupsSource.AllEx(p => p.Items, q => q.Checked == true);

            ExtractItem item = vm.GroupsSource.FirstOrDefault();
            if (item != null)
            {
                pageChooser.GroupSelectionValue = vm.GroupsSource.FirstOrDefault();
                // Copies the first group's children into a new collection, so later changes to
                // ItemsSource do not change that group's Items list.
                ObservableCollection<ExtractItem> items = new ObservableCollection<ExtractItem>();
                foreach (var detailItem in item.Items)
                {
                    items.Add(detailItem);
                }
                vm.ItemsSource = items;
            }
            progress.FocusStarButton();
        }

        private void ProgressControl_OnStar(object sender, ProgressControlEventArgs e)
        {
            AutoForensicsViewModel vm = this.GetViewModel<AutoForensicsViewModel>();
            // The view model's result is returned through IsContinue, which tells the progress
            // control whether to go on.
            e.IsContinue = vm.Star();
        }

        private void ProgressControl_OnStop(object sender, ProgressControlEventArgs e)
        {
            AutoForensicsViewModel vm = this.GetViewModel<AutoForensicsViewModel>();
            e.IsContinue = vm.Stop();
        }

        private void ProgressControl_OnExit(object sender, ProgressControlEventArgs e)
        {
            AutoForensicsViewModel vm = this.GetViewModel<AutoForensicsViewModel>();
            e.IsContinue = vm.Exit();
        }
        #endregion
    }
}
