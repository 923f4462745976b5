/*
 * Backs a dialog that creates a bookmark folder or edits a bookmark or bookmark folder, chosen by
 * EditType. EnterCommand checks Name, makes the Case call for that EditType, records a shot log
 * and raises Completed with Enter; any exception raises Error instead. CancelCommand raises
 * Completed with Cancel and makes no Case call.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.Windows;
using System.Wpf.Control;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class EditBookMarkViewModel : DFPageViewModelBase
    {
        #region field

        private string _Name;
        private bool _IsNameEnabled;
        private string _Comment;
        private EditBookMarkType _EditType;

        #endregion

        #region property

        /// <summary>
        /// Cast to DFTreeNode in every Enter branch; if it holds another type, the cast throws and
        /// the catch turns this into an Error event.
        /// </summary>
        public Bookmark Bookmark { get; set; }
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }

        public bool IsNameEnabled
        {
            get { return _IsNameEnabled; }
            set
            {
                _IsNameEnabled = value;
                OnPropertyChanged("IsNameEnabled");
            }
        }

        public string Comment
        {
            get { return _Comment; }
            set
            {
                _Comment = value;
                OnPropertyChanged("Comment");
            }
        }

        public EditBookMarkType EditType
        {
            get { return _EditType; }
            set { _EditType = value; OnPropertyChanged("EditType"); }
        }

        #endregion

        #region event

        public RelayCommand EnterCommand { get; set; }
        private void _DoEnterCommand()
        {
            DorrevexPageEventArgs e = null;
            // A null, empty or whitespace name shows a message and returns without raising
            // Completed or Error, so the dialog stays open.
            if (Name.IsNullOrEmptyOrWhiteSpace())
            {
                DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_MingChengBuNengWeiKongHuoBuNen_02945"), true, true);
                return;
            }
            else
            {
                // The args are created only once validation passes, so the catch block can reuse
                // them with the view already set.
                e = new DorrevexPageEventArgs();
                e.View = View;
            }
            try
            {
                // If EditType matches none of the three branches, no Case method runs and the log
                // title stays empty, yet Enter is still reported.
                string LogTitle = string.Empty;
                if (this.EditType == EditBookMarkType.CreateBookMarkContainer)
                {
                    LogTitle = Language.Get("LANGKEY_ChuangJianShuQianJiaJieMianShe_02946");
                    Case.AddBookmarkFolder((DFTreeNode)Bookmark, Name, Comment);
                }
                else if (this.EditType == EditBookMarkType.EditBookMark)
                {
                    LogTitle = (string)Language.Get("LANGKEY_BianJiShuQianJieMianSheZhi_02947");
                    // Editing a plain bookmark updates only its comment; any change to Name is
                    // ignored.
                    Case.ModifyBookmark((DFTreeNode)Bookmark, Comment);
                }
                else if (this.EditType == EditBookMarkType.EditBookMarkContainer)
                {
                    LogTitle = Language.Get("LANGKEY_BianJiShuQianJiaJieMianSheZhi_02948");
                    // For a folder the comment is saved first and the rename second, so if the
                    // rename throws, the new comment is already stored.
                    Case.ModifyBookmark((DFTreeNode)Bookmark, Comment);
                    //如果用户修改了收藏夹的名称
                    Case.RenameBookmarkFolderName(Bookmark, Name);
                }
                // Only a newly created folder triggers UpdateCheckedWithAdd on the bookmark node.
                if (this.EditType == EditBookMarkType.CreateBookMarkContainer)
                {
                    DFTreeNodeLogic.Single.UpdateCheckedWithAdd((DFTreeNode)this.Bookmark);
                }
                // The shot log is written only after all Case calls for the chosen type have
                // succeeded.
                WindowShotHelper.RecordShotLog(Window.GetWindow(View), LogTitle, "");
                e.BehaviorType = EditBookMarkBehavior.Enter;
                base.Completed(e);
            }
            catch (Exception ex)
            {
                // On failure only Error is raised; Completed is not.
                e.Error = ex;
                base.Error(e);
            }
        }

        public RelayCommand CancelCommand { get; set; }
        private void _DoCancelCommand()
        {
            DorrevexPageEventArgs e = new DorrevexPageEventArgs();
            e.View = View;
            e.BehaviorType = EditBookMarkBehavior.Cancel;
            base.Completed(e);
        }
        #endregion
    }
}
