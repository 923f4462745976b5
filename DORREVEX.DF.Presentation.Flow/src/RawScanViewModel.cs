/*
 * Drives a raw signature-scan page: the user checks signature types and devices, Star validates
 * those choices and hands the selected partitions to the case's RunRawScanTree, and progress and
 * completion arrive through the DefaultAsynNotify held in Dsr. When the scan finishes,
 * _RawScanCompleted tallies the result tree, prunes empty branches on the UI dispatcher, clears
 * the device list and raises Completed. Stop, CloseingWindow and Exit all end the page through the
 * shared IsOperating flag, which Star sets and the completion and exit paths clear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.XDD.Control;
using DORREVEX.Presentation.Core;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using System.Linq;
using System.Threading;
using System.Wpf.Control;
using ModuleLinkedToken = DORREVEX.DF.Presentation.ViewControl.ModuleLinkedToken;
using ModuleContainerToken = DORREVEX.DF.Presentation.ViewControl.ModuleContainerToken;
using System.ViewState;
using DORREVEX.Presentation.Core.Controls;
using System.Windows.Controls;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class RawScanViewModel : DFPageViewModelBase
    {

        /// <summary>
        /// 是否包含未分配簇
        /// </summary>
        public Boolean IsUnallocatedClusters
        {
            get
            {
                return this._IsUnallocatedClusters;
            }
            set
            {
                this._IsUnallocatedClusters = value;
                this.OnPropertyChanged("IsUnallocatedClusters");
            }
        }

        /// <summary>
        /// 分区区域Items
        /// </summary>
        public System.Collections.IEnumerable TypeItems
        {
            get
            {
                return this._TypeItems;
            }
            set
            {
                this._TypeItems = value;
                this.OnPropertyChanged("TypeItems");
            }
        }

        /// <summary>
        /// 设备Items
        /// </summary>
        public IEnumerable<DeviceInfo> DeviceItems
        {
            get
            {
                return this._DeviceItems;
            }
            set
            {
                this._DeviceItems = value;
                this.OnPropertyChanged("DeviceItems");
            }
        }

        /// <summary>
        /// 关闭事件
        /// </summary>
        /// <returns></returns>
        public override bool CloseingWindow()
        {
            if (true)
            {
                // Closing is only questioned while a scan runs; answering yes queues the stop and
                // lets the window close at once, without waiting for the case to finish stopping,
                // while no returns false and keeps the window open.
                if (this.IsOperating)
                {
                    var result = DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_ZhengZaiJinXingQianMingHuiFuRu_03561"),
                       Language.Get("LANGKEY_Shi_03562"),
                       Language.Get("LANGKEY_Fou_03563"), true)==true;
                    if (result)
                    {
                        this.Stop();
                        return true;
                    }
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 异步进度通知
        /// </summary>
        public System.DefaultAsynNotify Dsr
        {
            get
            {
                return this.dsr;
            }
            set
            {
                this.dsr = value;
                this.OnPropertyChanged("Dsr");
            }
        }

        /// <summary>
        /// 扫描完成
        /// </summary>
        protected void _RawScanCompleted()
        {
            if (true)
            {
                // Blocks the calling thread for one second before the results are processed.
                Thread.Sleep(1000);

                DorrevexPageEventArgs e = new DorrevexPageEventArgs();
                e.BehaviorType = RawScanBehavior.Success;
                e.IsAlreadyOperating = true;
                e.View = this.View;

                // Node counts are set before pruning, because RemoveNode decides from each node's
                // TotalDesc.
                base.Case.RawScanTree.SetNodeCount();

                this.RemoveNode(base.Case.RawScanTree);

                this.IsOperating = false;

                if (this.DeviceItems.Any())
                {
                    this.DeviceItems = null;
                }

                this.Completed(e);
            }
        }

        /// <summary>
        /// Walks the tree depth first; a node whose TotalDesc is 0 is dropped together with its
        /// whole subtree and its children are not visited. The root has no parent and is never
        /// removed, and Unallocated nodes are kept however many hits they have.
        /// </summary>
        private void RemoveNode(DFTreeNode node)
        {
            if (node.NodeType == DFTreeNodeType.Unallocated)
            {
                return;
            }

            if (node.TotalDesc == 0 && node.Parent != null)
            {
                // The removal is posted to the UI dispatcher rather than done in place, so the
                // Nodes collection the caller's loop is indexing does not change while the loop
                // runs.
                DispatcherHelper.UIDispatcher.BeginInvoke(new Action(()=>
                {
                    node.Parent.Nodes.Remove(node);
                }));

                return;
            }

            for (int i = 0; i < node.Nodes.Count; i++)
            {
                this.RemoveNode(node.Nodes[i]);
            }
        }

        /// <summary>
        /// 开始扫描
        /// </summary>
        public bool Star()
        {
            // Returns false without starting if no type node passes the checked test, or if every
            // device entry reports unchecked; each case first shows an info message.
            if (this.TypeItems.Cast<DFTreeNode>().AnyEx(c => c.Nodes, p => p.Checked == true) == false)
            {
                DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QingGouXuanZhiShaoYiGeQianMing_03564"), true, true);
                return false;
            }

            if (this.DeviceItems.AllEx(d => d.Items, d => d.Checked == false))
            {
                DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QingGouXuanZhiShaoYiGeXuYaoHui_03565"), true, true);
                return false;
            }

            this.IsOperating = true;

            // A fresh notifier is made for each run, and its OnCompleted is wired to
            // _RawScanCompleted; the dsr field passed below is the same object, since the Dsr
            // setter stores into it.
            Dsr = new System.DefaultAsynNotify();
            Dsr.OnCompleted = this._RawScanCompleted;

            // 更新设备分区数据
            DeviceInfo.UpdateEx(this.DeviceItems);
            // 生成设备列表
            List<Partition> ps = DeviceInfo.GetCasePartition(this.DeviceItems);
            // 运行Raw扫描
            base.Case.RunRawScanTree(base.Case, ps.ToList().Cast<Device>(), this.TypeItems as List<DFTreeNode>, IsUnallocatedClusters, dsr);

            // The settings screen is recorded in the shot log only after the scan has been
            // started.
            WindowShotHelper.RecordShotLog(Window.GetWindow(this.View), Language.Get("LANGKEY_TeZhengSaoMiaoRawJieMianSheZhi_03566"), "");

            return true;
        }

        /// <summary>
        /// 终止
        /// </summary>
        public void Stop()
        {
            try
            {
                this.IsShowLoading = true;
                // Case.Stop runs on a thread-pool thread so the UI stays responsive while the
                // loading indicator shows; the catch only covers queuing the work, not exceptions
                // thrown inside it.
                System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(i =>
                    {
                        base.Case.Stop(this.Dsr);
                    }));
                
            }
            catch(Exception ex)
            {
                System.LogHelper.Error("", ex);
                var e = new DorrevexPageEventArgs();
                e.View = this.View;
                e.Error = ex;
                this.Error(e);
            }
        }

        /// <summary>
        /// 退出
        /// </summary>
        public void Exit()
        {
            DorrevexPageEventArgs e = new DorrevexPageEventArgs();
            e.View = this.View;
            // IsOperating is read before it is cleared, so the Completed event reports whether a
            // scan was still running when the user left.
            e.IsAlreadyOperating = this.IsOperating;

            this.IsOperating = false;
            base.Completed(e);
        }
    }

    /// <summary>
    /// Adds no members of its own; all behaviour comes from TreeMulitiViewViewModelBase.
    /// </summary>
    public class GridViewRefreshViewModel:DORREVEX.DF.Presentation.ViewControl.TreeMulitiViewViewModelBase
    {
        
    }
}
