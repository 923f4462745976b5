/*
 * Hosts a grid whose rows and columns come from the bindable ItemsSource and ColumnsSource
 * properties, and keeps its selected row in step with an owning MultiView. Selection moves both
 * ways: an owner pushes an item in through SetSyncSelected, and a user's selection change in the
 * grid is forwarded to OwnerMultiView.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// RegistryManagerGridView.xaml 的交互逻辑
    /// </summary>
    public partial class RegistryManagerGridView : UserControl, IViewControl
    {
        public Case Case { get; set; }

        public bool IsDistinct { get; set; }

        public object ItemsSourceOwner { get; set; }

        public DORREVEX.XDD.Control.TreeView OwnerTreeView { get; set; }

        /// <summary>
        /// Registered with empty metadata, so the value starts as null and no change callback runs
        /// when it is set.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
                  DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(RegistryManagerGridView), new UIPropertyMetadata());

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)this.GetValue(ItemsSourceProperty); }
            set { this.SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Like ItemsSource, this starts as null and has no change callback.
        /// </summary>
        public static readonly DependencyProperty ColumnsSourceProperty =
          DependencyProperty.Register("ColumnsSource", typeof(IEnumerable<IGridViewColumn>), typeof(RegistryManagerGridView), new UIPropertyMetadata());

        public IEnumerable<IGridViewColumn> ColumnsSource
        {
            get { return (IEnumerable<IGridViewColumn>)this.GetValue(ColumnsSourceProperty); }
            set { this.SetValue(ColumnsSourceProperty, value); }
        }

        public MultiView OwnerMultiView { get; set; }

        public string OwnerModuleToken { get; set; }

        public RegistryManagerGridView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Lets an owner mirror a selection made in another view by selecting the same object here.
        /// </summary>
        public void SetSyncSelected(object obj)
        {
            this.gridView.SelectedItem = obj;
        }

        private void gridView_OnSelectedChanged(object sender, DevExpress.Xpf.Grid.SelectedItemChangedEventArgs e)
        {
            // Without an owner the grid keeps its selection to itself; with one, the new item is
            // passed on unchanged.
            if (this.OwnerMultiView != null)
                this.OwnerMultiView.SetSyncSelected(e.NewItem);
        }
    }
}
