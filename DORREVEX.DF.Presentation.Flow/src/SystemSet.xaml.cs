/*
 * Code-behind for a settings view. Selecting a SystemSetItem in the tree shows only the children
 * of root that implement ISystemSetView and whose GetSetType equals the item's SetType, and gives
 * each of them the item's ViewModel as DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using DORREVEX.XDD.Control;
using DevExpress.Xpf.Grid;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// The interaction logic for SystemSet.xaml
    /// </summary>
    public partial class SystemSet : UserControl
    {
        public SystemSet()
        {
            InitializeComponent();
        }

        void tree_OnSelectedChanged(object sender, DevExpress.Xpf.Grid.SelectedItemChangedEventArgs e)
        {
            SystemSetItem item = tree.GetSelectedValue() as SystemSetItem;
            // Every child is collapsed first. If no child matches, nothing stays visible, and if
            // several match, all of them are shown and share the same ViewModel.
            foreach (FrameworkElement v in root.Children)
            {
                v.Visibility = Visibility.Collapsed;
                if (v as ISystemSetView != null && (v as ISystemSetView).GetSetType() == item.SetType)
                {
                    v.Visibility = Visibility.Visible;
                    v.DataContext = item.ViewModel;
                }
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            SystemSetViewModel model = this.GetViewModel<SystemSetViewModel>();

            // Needs model.Items to be non-empty, or indexing throws.
            tree.SetSelectedValue(model.Items[0]);
        }
    }
}
