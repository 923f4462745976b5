/*
 * Shows files in a DevExpress grid and keeps other views in step through MvvmLight messages.
 * Selecting a row sends a FileViewerMessage describing the file, tagged with OwnerModuleToken, and
 * mirrors the selection into OwnerMultiView when one is set. Ticking a row's checkbox records the
 * state in ResourceManagerLogic, then broadcasts tree and grid refresh messages. This control also
 * listens for the grid refresh message itself, so any sender can make it redraw and recount its
 * checked rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Messaging;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.XDD.Control;
using System.Windows;
using System.Wpf.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// FileXGridView.xaml 的交互逻辑
    /// </summary>
    public partial class FileXGridView : UserControl, IViewControl
    {
        public FileXGridView()
        {
            InitializeComponent();
            // Registered for the control's whole lifetime, so refresh broadcasts from any sender
            // reach every instance.
            Messenger.Default.Register<ResourceManagerRefreshGridViewMessage>(this, _DoResourceManagerRefreshGridViewMessage);
        }

        #region XGrid
        public Case Case { get; set; }

        public bool IsDistinct { get; set; }

        public object ItemsSourceOwner { get; set; }

        public DORREVEX.XDD.Control.TreeView OwnerTreeView { get; set; }

        /// <summary>  
        /// ItemsSourcedependencyproperty
        /// </summary>  
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(FileXGridView), new UIPropertyMetadata(null));
        /// <summary>  
        /// 基本数据源  
        /// </summary>  
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>  
        /// columnsetdependencyproperty
        /// </summary>  
        public static readonly DependencyProperty ColumnsSourceProperty = DependencyProperty.Register("ColumnsSource", typeof(IEnumerable<IGridViewColumn>), typeof(FileXGridView), new UIPropertyMetadata(null));

        /// <summary>
        /// 绑定列数据源
        /// </summary>
        public IEnumerable<IGridViewColumn> ColumnsSource
        {
            get { return (IEnumerable<IGridViewColumn>)GetValue(ColumnsSourceProperty); }
            set { SetValue(ColumnsSourceProperty, value); }
        }

        public MultiView OwnerMultiView { get; set; }

        public string OwnerModuleToken { get; set; }

        /// <summary>
        /// Lets a sibling view push its selection into this grid.
        /// </summary>
        public void SetSyncSelected(object obj)
        {
            gridView.SelectedItem = obj;
        }

        private void _DoResourceManagerRefreshGridViewMessage(ResourceManagerRefreshGridViewMessage message)
        {
            gridView.Refresh();

            //刷新选择状态
            gridBar.UpdateChecked();
        }

        private void GridView_OnSelectedChanged(object sender, SelectedItemChangedEventArgs e)
        {
            //打开文件详细
            var file = e.NewItem as FileX;
            var fileMsg = new FileViewerMessage();
            // With no file selected, a message with an empty Path is still sent, carrying the
            // module token, so listeners learn that nothing is shown.
            if (file == null)
            {
                fileMsg.Path = string.Empty;
                fileMsg.ModuleToken = OwnerModuleToken;
                fileMsg.Type = FileViewerArgsType.File;
                Messenger.Default.Send(fileMsg);

                return;
            }
            fileMsg.Path = file.FullPath;
            fileMsg.DisplayPath = file.DisplayPath;
            if (!file.Extension.IsNullOrEmptyOrWhiteSpace())
            {
                // Lower-cases, trims and adds a dot, so an extension of "TXT " becomes ".txt". An
                // empty or whitespace extension leaves the Extension field unset.
                fileMsg.Extension = string.Concat(".", file.Extension.ToLower().Trim());
            }
            fileMsg.Type = FileViewerArgsType.File;
            //视图切换，内容同步 ！
            fileMsg.ModuleToken = OwnerModuleToken;
            fileMsg.FileX = file;
            (Messenger.Default as IMessenger).Send<FileViewerMessage>(fileMsg);
            if (OwnerMultiView != null)
            {
                // Passes the raw selected item on, even when it is not a FileX.
                OwnerMultiView.SetSyncSelected(e.NewItem);
            }
        }
        #endregion
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var checkBox = e.Source as CheckBox; ;
            // The checkbox sits inside a grid cell, so its DataContext is the cell data. The row
            // object behind it is read as the FileX being toggled.
            var file = (checkBox.DataContext as EditGridCellData).RowData.Row as FileX;

            ResourceManagerLogic.Single.SetChecked(file, checkBox.IsChecked.Value);

            //刷新左侧统计树
            var message = new ResourceManagerRefreshTreeMessage();
            Messenger.Default.Send(message);

            //刷新当前
            var messageGrid = new ResourceManagerRefreshGridViewMessage();
            // This control's own handler, registered in the constructor, also receives this
            // message and refreshes the grid.
            Messenger.Default.Send(messageGrid);

            //刷新选择状态
            gridBar.UpdateChecked();
        }
        #region contextmenu
        private void bookmark_click(object sender, RoutedEventArgs e)
        {
            var args = new InvokeArgs();
            args["Type"] = BookmarkType.File;
            // Bookmarks the grid's current selection as a file bookmark, recorded as coming from
            // the file-system tree; this control is passed as the second argument.
            args["Data"] = gridView.GetSelectedValue();
            args["SourceType"] = AddBookMarkSourceType.FileSystemTree;

            AddBookMarkLogic.Single.Execute(Case, this,args);
        }

        #endregion
    }
}
