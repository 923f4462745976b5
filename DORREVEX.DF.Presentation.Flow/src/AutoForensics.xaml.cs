/*
 * Code-behind for a WPF control that lets the user tick extraction items in a tree of ExtractItem
 * groups held by AutoForensicsViewModel, then start, stop or exit the run through a progress
 * control. Each checkbox handler writes Checked values into the view model's GroupsSource tree and
 * then recomputes the select-all box from that tree so the two stay in step. On load, the first
 * group is selected in the page chooser and its children are copied into the view model's
 * ItemsSource. Start, stop and exit go to the view model, and its boolean answer tells the
 * progress control whether to go on.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Wpf.Control.XlyControls;
using System.Wpf.Control;
using System.Collections.ObjectModel;
using DORREVEX.DF.FoundationService;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.PersistableService.Sqlite;
using DORREVEX.DF.Plugin;
using DORREVEX.Presentation.Core;
using DORREVEX.DF.Utility;
using DORREVEX.DF.Domain;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using DORREVEX.Presentation.Core.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 智能提取
    /// </summary>
    public partial class AutoForensics
    {
        public AutoForensics()
        {
            InitializeComponent();
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var itemCheck = sender as CheckBox;
            ExtractItem data = itemCheck.DataContext as ExtractItem;

            // The clicked item gets the box's new value; the selectors tell SetChecked to reach
            // children through Items and the parent through Parent, and the childrenKey selector
            // returns null for a null item.
            ViewControlLogic.Single.SetChecked(data, itemCheck.IsChecked.Value, action: (d, v) => d.Checked = v, predicate: d => d.Checked, childrenKey: d => null != d ? d.Items : null, parentKey: d => d.Parent);

            var model = this.GetViewModel<AutoForensicsViewModel>();
            // The select-all box turns true only when AllEx, walking GroupsSource through Items,
            // finds every item with Checked equal to true; an item whose Checked is null or false
            // makes it false.
            this.cbAll.IsChecked = model.GroupsSource.AllEx(d => d.Items, d => d.Checked == true);
        }

        private void cbAll_Click(object sender, RoutedEventArgs e)
        {
            var model = this.GetViewModel<AutoForensicsViewModel>();

            bool value = cbAll.IsChecked.Value;
            // Every item reached through Items gets the select-all value, so ticking it checks the
            // whole tree and unticking clears it.
            model.GroupsSource.SetValueEx(d => d.Items, q => q.Checked = value);
        }

        private void cbAnti_Click(object sender, RoutedEventArgs e)
        {
            var model = this.GetViewModel<AutoForensicsViewModel>();

            model.GroupsSource.SetValueEx(d => d.Items, q =>
            {
                // Only definite values flip: true becomes false and false becomes true, while an
                // item whose Checked is null is left unchanged.
                if (q.Checked == true)
                    q.Checked = false;
                else if (q.Checked == false)
                    q.Checked = true;

            });

            this.cbAll.IsChecked = model.GroupsSource.AllEx(d => d.Items, d => d.Checked == true);
        }

        private void treeView_OnNodeChanged(object sender, TreeListNodeChangedEventArgs e)
        {
            var d = e.Node.Content as ExtractItem;

            // Nodes whose Items fail the IsInvalid test lose their expand button, since there is
            // nothing to open.
            if (null != d && d.Items.IsInvalid())
                e.Node.IsExpandButtonVisible = DevExpress.Utils.DefaultBoolean.False;

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            var model = this.GetViewModel<AutoForensicsViewModel>();

            this.cbAll.IsChecked = model.GroupsSource.AllEx(d => d.Items, d => d.Checked == true);

            ExtractItem root = model.GroupsSource.FirstOrDefault();

            if (null != root)
            {
                this.pageChooser.GroupSelectionValue = this.GetViewModel<AutoForensicsViewModel>().GroupsSource.FirstOrDefault();

                // ItemsSource gets a new collection holding the same item objects as root.Items,
                // so adding to or removing from one collection leaves the other unchanged.
                ObservableCollection<ExtractItem> src = new ObservableCollection<ExtractItem>();

                foreach (var d in root.Items)
                {
                    src.Add(d);
                }

                model.ItemsSource = src;
            }

            // Focus is put on the progress control's start button once the lists are filled.
            progress.FocusStarButton();
        }

        private void btPolicyManager_Click(object sender, RoutedEventArgs e)
        {
            // The policy manager's view model is built from the open case, so without a case the
            // click does nothing.
            if (null == GlobalView.CurrentCase)
            {
                return;
            }

            var policyMager = new PolicyManager();
            var ViewModel = new PolicyManagerViewModel(GlobalView.CurrentCase);
            policyMager.DataContext = ViewModel;
            // The view and view model are linked both ways before the window is made, then it
            // opens at 1200 by 700 with a localized title.
            ViewModel.View = policyMager;

            GlobalView.GetWindow(policyMager, DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_CeLueGuanLi_02828"), "Policy Manager", 1200, 700).Show();
        }

        private void ProgressControl_OnStar(object sender, ProgressControlEventArgs e)
        {
            var model = this.GetViewModel<AutoForensicsViewModel>();
            // Whatever Star returns is passed back as IsContinue; the stop and exit handlers below
            // do the same with Stop and Exit.
            e.IsContinue = model.Star();
        }

        private void ProgressControl_OnStop(object sender, ProgressControlEventArgs e)
        {
            var model = this.GetViewModel<AutoForensicsViewModel>();
            e.IsContinue = model.Stop();
        }

        private void ProgressControl_OnExit(object sender, ProgressControlEventArgs e)
        {
            var model = this.GetViewModel<AutoForensicsViewModel>();
            e.IsContinue = model.Exit();
        }

        private void StackPanel_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
