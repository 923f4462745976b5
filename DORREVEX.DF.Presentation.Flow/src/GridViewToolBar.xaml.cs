/*
 * Toolbar that drives one GridView. It pushes search text into the grid, counts its rows and
 * checked nodes, checks or clears all nodes, clears sorting, toggles distinct mode on the owning
 * multi-view and fills a column chooser. Assigning GridView subscribes
 * gridView_OnItemsSourceChanged, so each new items source recomputes the select-all box and both
 * counts, and is then broadcast through the MvvmLight default messenger. The isDoChecked flag is
 * shared by UpdateChecked and the select-all handlers: it is lowered while UpdateChecked sets the
 * box in code, so that assignment does not rewrite every node's Checked state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Data;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Messaging;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.Presentation.ViewControl.MvvmFramework;
using DORREVEX.DF.Presentation.ViewControl.Views;
using DORREVEX.Presentation.Core;
using DORREVEX.Presentation.Core.Logic;
using DORREVEX.Presentation.Core.ViewModel;
using DORREVEX.XDD.Control;
using System.Linq;
using GridView = DORREVEX.XDD.Control.GridView;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class GridViewToolBar
    {
        #region 构造函数
        public GridViewToolBar()
        {
            // Starts true so the select-all handlers act on user clicks; only UpdateChecked lowers
            // it, and only around its own IsChecked assignment.
            isDoChecked = true;
            InitializeComponent();

            Loaded += GridViewToolBar_Loaded;
        }
        #endregion

        private void GridViewToolBar_Loaded(object sender, RoutedEventArgs e)
        {
            // The source is whatever GridView holds at load time. The registered metadata has no
            // two-way flag, so the value flows one way, from the grid's SearchText to the
            // toolbar's.
            var binding = new Binding("SearchText");
            binding.Source = GridView;
            SetBinding(SearchTextProperty, binding);
        }

        #region 注册依赖项属性

        public static readonly DependencyProperty SearchTextProperty = DependencyProperty.Register("SearchText", typeof(string), typeof(GridViewToolBar), new UIPropertyMetadata(null));
        /// <summary>
        /// 表格的数量
        /// </summary>
        public static readonly DependencyProperty ItemsSourceCountProperty = DependencyProperty.Register("ItemsSourceCount", typeof(int), typeof(GridViewToolBar), new UIPropertyMetadata(0));

        /// <summary>
        /// 被选中的节点
        /// </summary>
        public static readonly DependencyProperty ItemsSourceCheckedCountProperty = DependencyProperty.Register("ItemsSourceCheckedCount", typeof(int), typeof(GridViewToolBar), new UIPropertyMetadata(0));

        /// <summary>
        /// The change callback reads the new grid through the GridView property. Removing the
        /// handler before adding it keeps a single subscription when the same grid is assigned
        /// again, and a null grid is skipped.
        /// </summary>
        public static readonly DependencyProperty GridViewProperty = DependencyProperty.Register("GridView", typeof(GridView), typeof(GridViewToolBar), new UIPropertyMetadata(null, (s, e) =>
        {
            var toolBar = s as GridViewToolBar;
            var gridView = (GridView)toolBar.GridView;

            if (gridView != null)
            {
                gridView.OnItemsSourceChanged -= toolBar.gridView_OnItemsSourceChanged;
                gridView.OnItemsSourceChanged += toolBar.gridView_OnItemsSourceChanged;
            }
        }));

        #endregion

        #region 依赖项属性封装

        public string SearchText
        {
            get { return (string)GetValue(SearchTextProperty); }
            set { SetValue(SearchTextProperty, value); }
        }
        public int ItemsSourceCount
        {
            get { return (int)GetValue(ItemsSourceCountProperty); }
            set { SetValue(ItemsSourceCountProperty, value); }
        }

        public int ItemsSourceCheckedCount
        {
            get { return (int)GetValue(ItemsSourceCheckedCountProperty); }
            set { SetValue(ItemsSourceCheckedCountProperty, value); }
        }

        // 控制该工具条的电子表格
        public GridView GridView
        {
            get { return (GridView)GetValue(GridViewProperty); }
            set { SetValue(GridViewProperty, value); }
        }
        #endregion

        #region 自定义方法


        public void gridView_OnItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
        {
            // Order per change: sync the select-all box and checked count, recount rows from the
            // new source, then send the new source to any messenger recipients.
            UpdateChecked();
            UpdateItemsSouceCount(e.NewItemsSource);
            Messenger.Default.Send(new GridViewItemSourceChangeMessage { ChangedValue = e.NewItemsSource });

        }

        /// <summary>
        /// 动态跟新ItemsSourceCount 属性
        /// </summary>
        public void UpdateItemsSouceCount( object items)
        {
            // Lists report Count directly; any other sequence is enumerated once, so a 3-item LINQ
            // query also gives 3. Null or a non-enumerable value matches neither branch and leaves
            // ItemsSourceCount unchanged.
            if (items is IList)
            {
                ItemsSourceCount = (items as IList).Count;
                return;
            }

            if (items is IEnumerable)
            {
                int count = 0;

                foreach (var item in (IEnumerable)items)
                {
                    count++;
                }

                ItemsSourceCount = count;
                return;
            }
        }

        private int GetChekcedDFTreeNodeCount(IEnumerable source)
        {
            if (source == null) return 0;
            var selected = 0;
         
            foreach (DFTreeNode n in source)
            {
                if (n != null && n.Checked == true)
                {
                    selected++;
                }
            }

            return selected;
        }

        private void btSearch_Click(object sender, RoutedEventArgs e)
        {
            // The button, the Enter key and leaving the text box all copy the box text into the
            // grid's SearchText; nothing happens without a grid.
            if (GridView != null)
            {
                GridView.SearchText = tbSearch.Text;
            }
        }

        private void tbSearch_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                if (GridView != null)
                {
                    GridView.SearchText = tbSearch.Text;
                }
            }
        }

        private void tbSearch_LostFocus(object sender, RoutedEventArgs e)
        {
            if (GridView != null)
            {
                GridView.SearchText = tbSearch.Text;
            }
        }

        #region 向上按钮
        /// <summary>
        /// Raised by the up button with the button as sender; with no subscribers the click does
        /// nothing.
        /// </summary>
        public event EventHandler<EventArgs> OnUpwardClick;

        private void btUpward_Click(object sender, RoutedEventArgs e)
        {
            if (OnUpwardClick != null)
            {
                OnUpwardClick(sender, e);
            }
        }

        #endregion

        #region 显示列
        //  GridViewColumnChooser
        /// <summary>
        /// 当点击显示列按钮的时候，双协会返回IGridViewColumns
        /// </summary>
        /// <returns></returns>
        private List<IGridViewColumn> _GetGridViewColumnChooserItemsSource()
        {
            var result = new List<IGridViewColumn>();
            // Columns are taken in visible-index order and each Tag is cast with as, so a column
            // whose Tag is not an IGridViewColumn adds a null entry.
            var gridViewColumns = GridView.GetGridControl().Columns.OrderBy(c => c.VisibleIndex);
            foreach (var column in gridViewColumns)
            {
                result.Add(column.Tag as IGridViewColumn);
            }
            // The first column in that order is left out of the chooser; the check avoids RemoveAt
            // on an empty list.
            if (result.Count > 0)
            {
                result.RemoveAt(0);
            }

            return result;
        }

        private void btShowColumnChooser_Checked(object sender, RoutedEventArgs e)
        {
            // The list is rebuilt on every check of the button, so it follows the current column
            // order.
            columnChooser.ColumnsSource = _GetGridViewColumnChooserItemsSource();
        }


        #endregion 显示列

        #region 全选
        /// <summary>
        /// Raised only after a select-all or clear-all that passed the guard, never for
        /// UpdateChecked's own changes to the box.
        /// </summary>
        public event EventHandler<EventArgs> OnCheckdChanged;

        private void cbAllCheck_Checked(object sender, RoutedEventArgs e)
        {
            if (GridView != null && GridView.ItemsSource != null && isDoChecked)
            {
                // Nodes are checked one by one until the first non-FileX node that has a parent.
                // That parent goes to DFTreeNodeLogic.SetChecked and the loop stops. Example:
                // [FileX a, FileX b, node r with parent p] sets a and b directly, then calls
                // SetChecked(p, true).
                foreach (DFTreeNode n in GridView.ItemsSource)
                {
                    if (n.Parent != null && !(n is FileX))
                    {
                        DFTreeNodeLogic.Single.SetChecked(n.Parent, true);
                        break;
                    }

                    n.Checked = true;
                }

                // The checked count is copied from the row count rather than recounted.
                ItemsSourceCheckedCount = ItemsSourceCount;
                GridView.Refresh();

                if (OnCheckdChanged != null)
                {
                    OnCheckdChanged(sender, e);
                }
            }
        }

        private void cbAllCheck_Unchecked(object sender, RoutedEventArgs e)
        {
            if (GridView != null && GridView.ItemsSource != null && isDoChecked)
            {
                // Mirrors the select-all loop: nodes are cleared until the first non-FileX node
                // with a parent, whose parent is cleared instead, and the count drops to zero.
                foreach (DFTreeNode g in GridView.ItemsSource)
                {
                    if (g.Parent != null && !(g is FileX))
                    {
                        DFTreeNodeLogic.Single.SetChecked(g.Parent, false);
                        break;
                    }

                    g.Checked = false;
                }
                ItemsSourceCheckedCount = 0;
                GridView.Refresh();

                if (OnCheckdChanged != null)
                {
                    OnCheckdChanged(sender, e);
                }
            }
        }

        /// <summary>
        /// 更新全选按钮和 ItemsSourceCheckedCount 属性
        /// </summary>
        public void UpdateChecked()
        {
            // Without a grid, neither the box nor the count is touched.
            if (GridView == null)
            {
                return;
            }

            IEnumerable<DFTreeNode> datas = GridView.ItemsSource.ConvertAll<DFTreeNode>();

            // The box ends up checked only when IsInvalid is false and every node's Checked equals
            // true; one node with Checked false or null clears it.
            if (datas.IsInvalid() || !datas.All(n => n.Checked == true))
            {
                // Lowering isDoChecked around the assignment makes the Checked and Unchecked
                // handlers skip their loops, so syncing the box never rewrites node state or
                // raises OnCheckdChanged.
                isDoChecked = false;
                cbAllCheck.IsChecked = false;
                isDoChecked = true;
            }
            else
            {
                isDoChecked = false;
                cbAllCheck.IsChecked = true;
                isDoChecked = true;
            }

            // When the source is null or fails IsValid, ItemsSourceCheckedCount keeps its previous
            // value.
            if (GridView.ItemsSource == null)
            {
                return;
            }

            if (datas.IsValid())
            {
                // Null entries are not counted.
                ItemsSourceCheckedCount = datas.Count(n => n != null && n.Checked == true);
            }
        }
        #endregion

        #region 清除排序
        private void btClearSorting_Click(object sender, RoutedEventArgs e)
        {
            if (GridView != null)
            {
                GridView.ClearSorting();
            }
        }
        #endregion

        #region 去重
        private void cbDistinct_Checked(object sender, RoutedEventArgs e)
        {
            if (GridView != null)
            {
                // Distinct mode is set on the multi-view owning the grid's nearest IViewControl
                // ancestor, not on the grid itself; without such an ancestor the click has no
                // effect.
                var viewControl = GridView.GetAncestorByType<IViewControl>();

                if (viewControl != null)
                {
                    viewControl.OwnerMultiView.IsDistinct = true;
                }
            }
        }

        private void cbDistinct_Unchecked(object sender, RoutedEventArgs e)
        {
            if (GridView != null)
            {
                var viewControl = GridView.GetAncestorByType<IViewControl>();

                if (viewControl != null)
                {
                    viewControl.OwnerMultiView.IsDistinct = false;
                }
            }
        }
        #endregion 去重

        /// <summary>
        /// Read by both select-all handlers; false means the box is being set from code.
        /// </summary>
        private bool isDoChecked;

        #endregion
    }


}
