/*
 * View model that decides which QQ login page the hosting frame shows, and also offers a help
 * page. The Container code-behind sets UIFrame and then executes Loaded; Loaded checks whether a
 * QQLoginType was ever assigned and navigates either to the matching login page or to
 * LoginChoicePage. Every page is built with the current Case. The frame reference and the
 * login-type flag are shared state that each command reads at run time, so the frame must be set
 * before either command executes.
 */
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using DORREVEX.DF.Domain;
using System.Wpf.Control;
using System.Wpf.Control.Dialog;
using DORREVEX.DF.Presentation.Core;
using DORREVEX.Presentation.Core.Serivce;
using System.Windows;
using XDDForensicsService;
using DORREVEX.XDD.ForensicService;
using DORREVEX.XDD.Control;
using System.Windows.Control;
using XRM;
using DORREVEX.XDD.ForensicService.CaseManage;

namespace DORREVEX.DF.Presentation.Flow.Tools.QQAuth
{
    public class ContainerViewModel : ViewModelBase
    {
        public ContainerViewModel(Case _case)
        {
            this.CaseInfo = _case;
        }

        private Case _caseInfo;

        public Case CaseInfo
        {
            get { return _caseInfo; }
            set
            {
                _caseInfo = value;
                OnPropertyChanged("CaseInfo");
            }
        }


        /// <summary>
        /// Backing field for the login type; its value only matters once the setter has marked
        /// IsHaveQQLoginType.
        /// </summary>
        private QQLoginType _qQLoginType;

        public QQLoginType QQLoginType
        {
            get { return _qQLoginType; }
            // Assigning any value, including the enum's default, sets the flag, so Loaded then
            // skips the choice page.
            set { _qQLoginType = value;
            IsHaveQQLoginType = true;
            OnPropertyChanged("QQLoginType");
            }
        }


        private ICommand _loaded;

        public ICommand Loaded
        {
            get
            {
                // The command is created once on first access and cached, so repeated Loaded
                // events reuse the same delegate.
                if (_loaded == null)
                {
                    _loaded = new RelayCommand(() =>
                    {
                        LoginChoicePage lcPage = null;

                        LoginTypePage.QRCodeLogin qrLogin = null;
                        LoginTypePage.PasswordLogin logPwdLogin = null;
                        LoginTypePage.RememberPWDLogin rPwdLogin = null;

                        // When no login type has been assigned, the flag is still false and the
                        // user is sent to LoginChoicePage instead.
                        if (IsHaveQQLoginType)
                        {
                            switch (this.QQLoginType)
                            {
                                case DORREVEX.DF.Presentation.Flow.Tools.QQAuth.QQLoginType.RememberPWD:
                                    rPwdLogin = new LoginTypePage.RememberPWDLogin(this.CaseInfo, null);
                                    UIFrame.Navigate(rPwdLogin);
                                    break;
                                case DORREVEX.DF.Presentation.Flow.Tools.QQAuth.QQLoginType.Pwd:
                                    // PasswordLogin is the only page that receives FullPath,
                                    // copied from this view model's private field.
                                    logPwdLogin = new LoginTypePage.PasswordLogin(this.CaseInfo, null) { FullPath = FullPath };
                                    UIFrame.Navigate(logPwdLogin);
                                    break;
                                // Any value other than RememberPWD or Pwd falls back to the
                                // QR-code login page.
                                default:
                                    qrLogin = new LoginTypePage.QRCodeLogin(this.CaseInfo, null);
                                    UIFrame.Navigate(qrLogin);
                                    break;
                            }
                        }
                        else
                        {
                            lcPage = new LoginChoicePage(this.CaseInfo);
                            UIFrame.Navigate(lcPage);
                        }
                        
                        
                    });
                }
                return _loaded;
            }
        }

        private ICommand _showMoreStepInfo;

        /// <summary>
        /// One HelpPage instance is created with the view model and reused on every help request
        /// rather than rebuilt.
        /// </summary>
        HelpPage hp = new HelpPage();
        public ICommand ShowMoreStepInfo
        {
            get
            {
                if (_showMoreStepInfo == null)
                {
                    _showMoreStepInfo = new RelayCommand(() =>
                    {
                        
                        // This navigates through the frame's NavigationService, so UIFrame must
                        // already be set.
                        UIFrame.NavigationService.Navigate(hp);
                    });
                }
                return _showMoreStepInfo;
            }
        }

        private Visibility _titleVisibility;

        public Visibility TitleVisibility
        {
            get { return _titleVisibility; }
            set
            {
                _titleVisibility = value;
                OnPropertyChanged("TitleVisibility");
            }
        }
        

        private string FullPath;
        /// <summary>
        /// Set only by the QQLoginType setter and read by Loaded to pick a branch.
        /// </summary>
        private bool IsHaveQQLoginType;

        private System.Windows.Controls.Frame bfq;

        /// <summary>
        /// Plain field wrapper with no change notification, so setting it does not update bindings.
        /// </summary>
        public System.Windows.Controls.Frame UIFrame
        {
            get { return bfq; }
            set { bfq = value; }
        }
    }
}
