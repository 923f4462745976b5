/*
 * Drives a secret-document analysis page. Star creates a DefaultAsynNotify, hooks its completion
 * callback, and passes the case's file tree, the selected secret types and the all-files flag to
 * Case.SecretCommonSearch. While a run is under way the enter button is disabled and IsOperating
 * is set. The completion handler, Stop and Exit each re-enable the button. CloseingWindow lets an
 * idle page close at once, but asks the user first while an analysis is running.
 */
using System;
using System.Collections.Generic;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.Presentation.Core;
using System.Threading;
using System.Timers;
using System.Wpf.Control;
using System.Windows.Interactivity;
using DORREVEX.XDD.Control;
using DORREVEX.DF.PythonInterface;
using System.Windows;
using System.Windows.Controls;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class SecretDocumentAnalysisViewModel : DFPageViewModelBase
    {
        #region property
        public IEnumerable<SecretTypes> SecretTypes
        {
            get { return _SecretTypes; }
            set { _SecretTypes = value; OnPropertyChanged("SecretTypes"); }
        }

        public Boolean IsAllFileChecked
        {
            get { return _IsAllFileChecked; }
            set { _IsAllFileChecked = value; OnPropertyChanged("IsAllFileChecked"); }
        }
        public Boolean IsEnterButtonEnabled
        {
            get { return _IsEnterButtonEnabled; }
            set { _IsEnterButtonEnabled = value; OnPropertyChanged("IsEnterButtonEnabled"); }
        }
        #endregion

        public override bool CloseingWindow()
        {
            if (!IsOperating)
            {
                return true;
            }
            else
            {
                // If the user confirms, the running analysis is stopped before closing is allowed.
                // Declining returns false, which keeps the window open.
                if(DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_ZhengZaiJinXingSheMiWenJianFen_03710"),Language.Get("LANGKEY_Shi_03711"), Language.Get("LANGKEY_Fou_03712"),true)) 
                {
                    Stop();
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool Star()
        {
            try
            {
                // A new notifier is made for each run. Stop later passes this same instance to
                // Case.Stop, so it must be the one handed to the search.
                Dsr = new DefaultAsynNotify();
                Dsr.OnCompleted = _SecretDocumentAnalysisCompleted;
                var root = Case.FileSystemTree as FileX;
                var sec_type = SecretTypes;
                // The button is disabled before the search starts so it cannot launch a second
                // run. Stop, Exit or the completion handler re-enable it.
                IsEnterButtonEnabled = false;

                Case.SecretCommonSearch(IsAllFileChecked, root, sec_type, Dsr);
                IsOperating = true;
                return true;
            }
            catch (Exception err)
            {
                // On failure the error is logged and raised as an Error event with this view, and
                // false tells the caller that no run was started.
                LogHelper.Error("", err);
                var args = new DorrevexPageEventArgs();
                args.View = this.View;
                args.Error = err;
                this.Error(args);
                return false;
            }
        }
        public void Stop()
        {
            try
            {
                IsShowLoading = true;
                IsEnterButtonEnabled = true;

                // Case.Stop and the recount of result-tree nodes run on a thread-pool thread, so
                // the calling thread is not blocked while the analysis winds down. IsShowLoading
                // is set before they are queued.
                System.Threading.ThreadPool.QueueUserWorkItem(o =>
                {
                    //先终止分析过程
                    this.Case.Stop(Dsr);
                    ((DFTreeNode)Case.SecretSearchResultTree).SetNodeCount();
                });

            }
            catch (Exception err)
            {
                LogHelper.Error("", err);
                var args = new DorrevexPageEventArgs();
                args.View = this.View;
                args.Error = err;
                this.Error(args);
            }
        }
        
        public bool Exit()
        {
            try
            {
                IsEnterButtonEnabled = true;
                var args = new DorrevexPageEventArgs();
                args.View = this.View;
                // Filed lets the page flow tell a user exit apart from the Success completion
                // raised when a search finishes.
                args.BehaviorType = SecretDocumentAnalysisBehavior.Filed;
                this.Completed(args);
                return true;
            }
            catch (Exception err)
            {
                LogHelper.Error("", err);
                var args = new DorrevexPageEventArgs();
                args.View = this.View;
                args.Error = err;
                this.Error(args);
                return false;
            }
        }
        public DefaultAsynNotify Dsr
        {
            get { return dsr; }
            set { dsr = value; OnPropertyChanged("Dsr"); }
        }

        /// <summary>
        /// Called through Dsr.OnCompleted when the search finishes. It recounts the result-tree
        /// nodes before clearing IsOperating and raising Completed with Success.
        /// </summary>
        protected void _SecretDocumentAnalysisCompleted()
        {
            var args = new DorrevexPageEventArgs();
            args.View = this.View;
            args.BehaviorType = SecretDocumentAnalysisBehavior.Success;
            ((DFTreeNode)Case.SecretSearchResultTree).SetNodeCount();
            IsOperating = false;
            this.Completed(args);
            IsEnterButtonEnabled = true;
        }
    }
}
