/*
 * Hides file-system entries from a tree's child nodes, and routes a progress control's start, stop
 * and exit events to the filter view model, vetoing each step the view model rejects. A separate
 * event-args class carries a single FileX.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DORREVEX.DF.Domain;
using DORREVEX.DF.PresentationModel.Flow;
using DORREVEX.Presentation.Core;
using DevExpress.Xpf.Grid;
using DORREVEX.XDD.Control.ManagedWindow;
using DORREVEX.Presentation.Core.Control;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public class ResourceManagerChildNodesSelector : IChildNodesSelector
    {
        public IEnumerable SelectChildren(object item)
        {
            // The item must be a FileX, and each child node is cast as well, so a node of another
            // type throws only when the lazy result is enumerated.
            FileX root = (FileX)item;

            return root.Nodes.Where(f => ((FileX)f).Type != FileItemType.FileSystem);
        }
    }

    /// <summary>
    /// FileFilter.xaml 的交互逻辑
    /// </summary>
    public partial class FileFilter : UserControl
    {
        public FileFilter()
        {
            InitializeComponent();

            this.tbFileName.Focus();
        }

        private void progress_OnStar(object sender, ProgressControlEventArgs e)
        {
            // IsContinue is cleared only when the view model returns false; on true it keeps
            // whatever value the progress control gave it.
            if (!this.GetViewModel<FilterViewModel>().DoEnterCommand())
            {
                e.IsContinue = false;
            }
        }

        private void progress_OnStop(object sender, ProgressControlEventArgs e)
        {
            // This uses the same veto pattern as the start handler, driven by the result of Stop.
            if (!this.GetViewModel<FilterViewModel>().Stop())
            {
                e.IsContinue = false;
            }
        }

        private void progress_OnExit(object sender, ProgressControlEventArgs e)
        {
            if (!this.GetViewModel<FilterViewModel>().DoCancelCommand())
            {
                e.IsContinue = false;
            }
        }
    }

    public class ResourceManagerEventArgs : EventArgs
    {
        private FileX _FileX;
        public FileX FileX
        {
            get
            {
                return _FileX;
            }
            set
            {
                _FileX = value;
            }
        }
    }
}
