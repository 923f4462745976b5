/*
 * Keeps the grid's delete and reorder commands in step with its selection: whenever the selected
 * item changes, the toolbar buttons and context-menu entries for delete, up, down, first and last
 * are enabled if at least one row is selected and disabled otherwise.
 */
namespace DORREVEX.DF.Presentation.Flow
{
    using System.Windows.Controls;
    using DevExpress.Xpf.Grid;

    using DORREVEX.Presentation.Core;
    using DORREVEX.XDD.Control;

    /// <summary>
    /// 添加文件界面
    /// </summary>
    public partial class AddDeviceFile : UserControl
    {
        #region 事件处理
        private void grid_OnSelectedChanged(object sender, SelectedItemChangedEventArgs e)
        {
            //当没有选择时，MenuItem禁用。大于等于1个时，执行MenuItem的禁启用操作
            var isEnabled = false;
            if (this.grid.SelectedItems.Count > 0)
            {
                isEnabled = true;
            }

            //执行MenuItem的禁启用操作
            this.btDelete.IsEnabled = isEnabled;
            // Each toolbar button is set together with the context-menu entry that carries the
            // matching tag, so both always show the same state.
            this.grid.GetMenuItemByTag("miDelete").IsEnabled = isEnabled;
            this.btUp.IsEnabled = isEnabled;
            this.grid.GetMenuItemByTag("miUp").IsEnabled = isEnabled;
            this.btDown.IsEnabled = isEnabled;
            this.grid.GetMenuItemByTag("miDown").IsEnabled = isEnabled;
            this.btFirst.IsEnabled = isEnabled;
            this.grid.GetMenuItemByTag("miFirst").IsEnabled = isEnabled;
            this.btLast.IsEnabled = isEnabled;
            this.grid.GetMenuItemByTag("miLast").IsEnabled = isEnabled;
        }
        #endregion
    }
}
