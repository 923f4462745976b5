/*
 * A WPF user control that shows one case's details and lets the user edit, cancel or save them.
 * Assigning the Case property builds a new CaseInfoViewModel as the DataContext. Edit unlocks that
 * view model and shows the Save and Cancel buttons. Cancel rebuilds the view model from the
 * unchanged Case. Save validates the name, copies the edited fields back onto the Case and
 * persists it through three calls.
 */
using DevExpress.Xpf.Editors;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.Utility;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// CaseInfo.xaml 的交互逻辑
    /// </summary>
    public partial class CaseInfo : UserControl, IView
    {


        /// <summary>
        /// Reloads the control from GlobalView.CurrentCase by going through the Case setter, so the
        /// view model is rebuilt.
        /// </summary>
        private void _DoCaseInfoRefreshMessage(CaseInfoRefreshMessage message)
        {
            Case = GlobalView.CurrentCase;
        }

        private Case _Case;
        /// <summary>
        /// 案件实体类
        /// </summary>
        public Case Case
        {
            get { return _Case; }
            // Every assignment, even of the same object, replaces the DataContext with a fresh
            // view model, which drops any unsaved edits. A null case gets an empty view model,
            // resets the buttons to Edit only and disables the whole control.
            set
            {
                _Case = value;
                if (Case != null)
                {
                    this.DataContext = new CaseInfoViewModel(Case);
                    this.IsEnabled = true;
                }
                else
                {
                    this.DataContext = new CaseInfoViewModel();
                    btEdit.Visibility = Visibility.Visible;
                    btSave.Visibility = Visibility.Collapsed;
                    btCancel.Visibility = Visibility.Collapsed;
                    this.IsEnabled = false;
                }

            }
        }


        private void btEdit_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = this.GetViewModel<CaseInfoViewModel>();
            if (viewModel != null)
            {
                viewModel.IsReadOnly = false;
                btSave.Visibility = Visibility.Visible;
                btCancel.Visibility = Visibility.Visible;
                btEdit.Visibility = Visibility.Collapsed;
            }
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = this.GetViewModel<CaseInfoViewModel>();
            if (viewModel != null)
            {
                viewModel.IsReadOnly = true;
                // Assigning Case to itself re-runs the setter, which builds a new view model from
                // the untouched Case and so discards the edits held in the old one.
                Case = Case;
                btSave.Visibility = Visibility.Collapsed;
                btCancel.Visibility = Visibility.Collapsed;
                btEdit.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Returns false for null or empty names and for names containing any of the nine
        /// characters \ / : * ? " &lt; &gt; |. For example, "a:b" fails when the loop reaches ':'.
        /// </summary>
        private bool IsValidFileName(string fileName)
        {
            char[] invalidFileNameChars = @"\/:*?""<>|".ToCharArray();

            if (string.IsNullOrEmpty(fileName))
                return false;

            for (int i = 0; i < invalidFileNameChars.Length; i++)
            {
                if (fileName.Contains(invalidFileNameChars[i].ToString()))
                    return false;
            }

            return true;
        }

        private void btSave_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = this.GetViewModel<CaseInfoViewModel>();
            // The incident time is read directly from the IncidentDateTime editor control.
            viewModel.IncidentTime = IncidentDateTime.DateTime;
            if (viewModel != null)
            {
                // A blank name is checked before illegal characters. Either failure shows a
                // message and returns, so the control stays in edit mode.
                if (viewModel.Name.IsNullOrEmptyOrWhiteSpace())
                {
                    DorrevexMessageBox.ShowInfo(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_AnLiMingBuNengWeiKong_02966"), true, true);
                    return;
                }
                if (!IsValidFileName(viewModel.Name))
                {
                    DorrevexMessageBox.ShowInfo(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_AnJianMingBuHeFaBuNengBaoHanZi_02967"), true, true);
                    return;
                }
                viewModel.IsReadOnly = true;
                // Copies the seven editable fields onto the Case before Case.Save persists it.
                Case.Name = viewModel.Name;
                Case.CensorshipPeople = viewModel.CensorshipPeople;
                Case.CensorshipTime = viewModel.CensorshipTime;
                Case.Remarks = viewModel.Remarks;
                Case.WorkSpace = viewModel.WorkSpace;
                Case.IsAutoSave = viewModel.IsAutoSave;
                Case.IncidentTime = viewModel.IncidentTime;
                Case.Save();

                // After the case itself is saved, the mapping path and the case-management list
                // are saved.
                FileRecovery.SavaMappingPath();
                CaseManagementViewModel.Instance.Save(Case);

                btSave.Visibility = Visibility.Collapsed;
                btCancel.Visibility = Visibility.Collapsed;
                btEdit.Visibility = Visibility.Visible;
            }
        }
    }
}
