/*
 * Shows the image files from a bound collection as thumbnails and broadcasts the picked file to
 * other views. Setting ItemsSource triggers a callback that loads the thumbnail control straight
 * away when the viewer is Visible, or otherwise leaves _IsLoaded false so the visibility handler
 * loads it later. Loading turns FileEntity or SecretFile items into their proxy FileX, or takes
 * FileX items as they are, then filters to image extensions on the dispatcher at idle priority.
 * Picking a thumbnail reads the file's bytes and sends a FileViewerMessage through the MvvmLight
 * messenger, then mirrors the selection into OwnerMultiView.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Wpf.Control;
using System.IO;
using System.Windows.Threading;

using DORREVEX.XDD.ForensicService;
using DORREVEX.XDD.Control;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Utility;
using DORREVEX.DF.Presentation.ViewControl;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// FileXThumbnialViewer.xaml 的交互逻辑
    /// </summary>
    public partial class FileXThumbnialViewer : BaseUserControl, IViewControl
    {
        /// <summary>
        /// True once UpdateItemSource has run for the current ItemsSource; the property-changed
        /// callback resets it, so a hidden viewer knows to load when it becomes visible.
        /// </summary>
        private bool _IsLoaded = false;
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
         "ItemsSource",
         typeof(IEnumerable),
         typeof(FileXThumbnialViewer),
         new UIPropertyMetadata(new PropertyChangedCallback(OnThrumbImageSourcePropertyChanged)));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)base.GetValue(ItemsSourceProperty); }
            set { base.SetValue(FileXThumbnialViewer.ItemsSourceProperty, value); }
        }

        public FileXThumbnialViewer()
        {
            InitializeComponent();
            IsVisibleChanged += FileXThumbnialViewer_IsVisibleChanged;
            // Assigned rather than added, so this replaces any handler already set on the
            // thumbnail control.
            thumbnail.CardItemSelected = gridList_SelectedItemChanged;
        }

        #region IViewContorl 实现
        public override void DeleteDatas()
        {
        }

        public IEnumerable<IGridViewColumn> ColumnsSource
        {
            get { return m_colSource; }
            set { m_colSource = value; }
        }
        private IEnumerable<IGridViewColumn> m_colSource;

        public Case Case
        {
            get { return _Case; }
            set { _Case = value; }
        }
        private Case _Case;

        public bool IsDistinct
        {
            get { return _IsDistinct; }
            set { _IsDistinct = value; }
        }
        private bool _IsDistinct;

        public object ItemsSourceOwner
        {
            set { m_ItemsSourceOwner = value; }
            get { return m_ItemsSourceOwner; }
        }
        private object m_ItemsSourceOwner;

        public TreeView OwnerTreeView
        {
            set { m_OwnerTreeView = value; }
            get { return m_OwnerTreeView; }
        }
        private TreeView m_OwnerTreeView;

        public MultiView OwnerMultiView
        {
            set { m_OwnerMultiView = value; }
            get { return m_OwnerMultiView; }
        }
        private MultiView m_OwnerMultiView;

        public String OwnerModuleToken
        {
            get { return ownerModuleToken; }
            set { ownerModuleToken = value; }
        }
        private String ownerModuleToken;

        /// <summary>
        /// Accepts a FileX directly or a FileEntity through its proxy; values of any other type
        /// leave the current selection unchanged.
        /// </summary>
        public void SetSyncSelected(object obj)
        {
            if (obj is FileX)
            {
                thumbnail.SelectedItem = obj as FileX;
            }
            else if (obj is FileEntity)
            {
                thumbnail.SelectedItem = (obj as FileEntity).ProxyFileX;
            }
        }

        #endregion

        /// <summary>
        /// Sets _IsLoaded before anything can return, so each exit path counts as loaded, including
        /// the null and unsupported-type paths.
        /// </summary>
        private static void UpdateItemSource(FileXThumbnialViewer control, object newValue)
        {
            IEnumerable<FileX> allfiles = null;

            control._IsLoaded = true;
            // Clearing the property re-enters OnThrumbImageSourcePropertyChanged, which returns at
            // once on a null value. This also means a later assignment of the same collection is
            // still seen as a change.
            control.ItemsSource = null;

            IEnumerable source = newValue as IEnumerable;

            if (source == null)
            {
                control.thumbnail.ItemsSource = null;
                control.ItemsSourceOwner = null;
                return;
            }

            // The first item's type picks the branch, so a collection is treated as
            // FileEntity/SecretFile only when its first element is one of those.
            Type type = source.GetFirstItemType();
            if (typeof(FileEntity).Equals(type) || typeof(SecretFile).Equals(type))
            {
                List<FileX> proxyFiles = new List<FileX>();

                foreach (object item in source)
                {
                    // Items whose proxy FileX is null are skipped, so the thumbnail list can be
                    // shorter than the source.
                    FileX proxyFile = null;
                    if (item is FileEntity)
                    {
                        proxyFile = (item as FileEntity).ProxyFileX;
                    }
                    else
                    {
                        proxyFile = (item as SecretFile).ProxyFileX;
                    }
                    if (null == proxyFile)
                        continue;
                    proxyFiles.Add(proxyFile);
                }
                allfiles = proxyFiles;

                if (allfiles.IsInvalid() || allfiles.First() == null)
                {
                    control.thumbnail.ItemsSource = null;
                    return;
                }

                // The filtered sequence is a lazy Where query handed to the thumbnail control, so
                // it is evaluated when the control enumerates it, not here.
                control.Dispatcher.BeginInvoke(
                     (Action)
                         (() =>
                         {
                             // Extensions are matched ignoring case, so an extension that differs
                             // from an ImageExtensions entry only in letter case still passes.
                             var fileImages = allfiles.Where(f => Constants.ImageExtensions.Contains(f.Extension, Singleton<IgnoreCaseStringComparer>.GetInstance()));

                             control.thumbnail.ItemsSource = fileImages;
                         })
                         , DispatcherPriority.ApplicationIdle);
            }
            else if (source.FindFirst() != null
                && (source.FindFirst().GetType() == typeof(FileX) || source.FindFirst().GetType().IsSubclassOf(typeof(FileX))))
            {
                allfiles = source.ConvertAll<FileX>();

                if (allfiles.IsInvalid() || allfiles.First() == null)
                {
                    control.thumbnail.ItemsSource = null;
                    return;
                }

                control.Dispatcher.BeginInvoke(
                     (Action)
                         (() =>
                         {
                             var fileImages = allfiles.Where(f => Constants.ImageExtensions.Contains(f.Extension, Singleton<IgnoreCaseStringComparer>.GetInstance()));

                             control.thumbnail.ItemsSource = fileImages;
                         })
                         , DispatcherPriority.ApplicationIdle);
            }
            else
            {
                // Any other element type empties the thumbnails and drops the owner reference.
                control.thumbnail.ItemsSource = null;
                control.ItemsSourceOwner = null;
            }
        }

        /// <summary>
        /// A null new value is ignored entirely, so _IsLoaded is not reset and the thumbnails keep
        /// their last items.
        /// </summary>
        private static void OnThrumbImageSourcePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (args.NewValue == null)
            {
                return;
            }

            var control = sender as FileXThumbnialViewer;
            control._IsLoaded = false;

            // This checks the Visibility property, not IsVisible, so a viewer marked Visible
            // inside a hidden parent still loads immediately.
            if (control.Visibility != Visibility.Visible)
            {
                return;
            }
            UpdateItemSource(control, args.NewValue);
        }

        /// <summary>
        /// Loads deferred data first, then copies the owner view's current selection, so the
        /// selection is applied to freshly loaded thumbnails.
        /// </summary>
        private void FileXThumbnialViewer_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.Visibility == Visibility.Visible && !_IsLoaded)
            {
                UpdateItemSource(this, ItemsSource);
            }

            FileX fx = null;

            //同步选择项・
            if (OwnerMultiView == null)
            {
                return;
            }
            // FileEntity and SecretFile selections are mapped to their proxy FileX, the type the
            // thumbnail control holds.
            if (OwnerMultiView.CurrentSelectedValue is FileEntity)
            {
                fx = (OwnerMultiView.CurrentSelectedValue as FileEntity).ProxyFileX;
                thumbnail.SelectedItem = fx;
            }
            else if (OwnerMultiView.CurrentSelectedValue is SecretFile)
            {
                fx = (OwnerMultiView.CurrentSelectedValue as SecretFile).ProxyFileX;
                thumbnail.SelectedItem = fx;
            }
            else
            {
                // Any value that is neither FileEntity nor SecretFile is taken as a FileX. A null
                // value, or one of another type, clears the thumbnail selection.
                fx = OwnerMultiView.CurrentSelectedValue as FileX;
                thumbnail.SelectedItem = fx;
            }
        }

        /// <summary>
        /// Ignores events while the viewer is not visible, so the selection-sync in the visibility
        /// handler does not send file messages from a hidden viewer.
        /// </summary>
        private void gridList_SelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            FileX file = null;
            // Note: 注意此处控件的容器进行了虚拟化，因此会出现e.NewItem为null的可能，因此这儿注意空值
            if (e.NewItem == null) return;
            if (!IsVisible) return;

            FileViewerMessage currMsg;

            // FileX, FileEntity and SecretFile items resolve to a FileX; any other type leaves
            // file null and takes the DisplayPath branch.
            if (e.NewItem is FileX)
            {
                file = e.NewItem as FileX;
            }
            else if (e.NewItem is FileEntity)
            {
                file = (e.NewItem as FileEntity).ProxyFileX;
            }
            else if (e.NewItem is SecretFile)
            {
                file = (e.NewItem as SecretFile).ProxyFileX;
            }

            if (file != null)
            {
                // The file's bytes are read here on the UI thread before the message is sent, and
                // the extension is taken from FullPath rather than FileX.Extension.
                currMsg = new FileViewerMessage
                {
                    Type = FileViewerArgsType.DisplayFile,
                    Buffer = FileRecovery.ReadFileBytes(file),
                    ModuleToken = OwnerModuleToken,
                    FileX = file
                };
                currMsg.Extension = Path.GetExtension(file.FullPath);
                Messenger.Default.Send(currMsg);
                if (OwnerMultiView != null)
                {
                    // The original item, not the resolved FileX, is passed on, so the owner view
                    // receives the same type the thumbnail raised.
                    OwnerMultiView.SetSyncSelected(e.NewItem);
                }
            }
            else
            {
                // With no resolvable file, a DisplayPath message with an empty path is sent for
                // the same module token.
                currMsg = new FileViewerMessage();
                currMsg.Path = string.Empty;
                currMsg.ModuleToken = OwnerModuleToken;
                currMsg.Type = FileViewerArgsType.DisplayPath;
                Messenger.Default.Send(currMsg);
            }
        }
    }
}
