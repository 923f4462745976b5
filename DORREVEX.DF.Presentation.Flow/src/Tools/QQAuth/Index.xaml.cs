/*
 * A WPF page that applies a DevExpress theme to itself and exposes a button, case data and its
 * navigation service, attaching BindingUIControlToVMBehavior instances that pair each member name
 * with a view model member name. The constructor pairs BtnGetKey right away. The Loaded handler
 * does the rest: it applies the theme, pairs CaseInfo only if it is already set, then looks up the
 * navigation service. Clicking the text navigates to a HelpPage.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Navigation;
using DORREVEX.DF.Presentation.Flow.Behaviors;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Messaging;
using DevExpress.Xpf.Core;
using System.Linq;
using DORREVEX.DF.Presentation.ViewModel;

namespace DORREVEX.DF.Presentation.Flow.Tools.QQAuth
{
	/// <summary>
	/// Interaction logic for Index.xaml
	/// </summary>
    public partial class Index : Page, System.ComponentModel.INotifyPropertyChanged
    {
        #region [客户]工单数据
        /// <summary>
        /// Backing field for CaseInfo; the setter raises PropertyChanged so bindings on this page
        /// see each new case.
        /// </summary>
        private Domain.Case _case;

        public Domain.Case CaseInfo
        {
            get { return _case; }
            set
            {
                _case = value;
                OnPropertyChanged("CaseInfo");
            }
        }
        #endregion

        #region 属性变更通知

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string prop)
        {
            // With no subscribers the null-conditional call raises nothing.
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(prop));
        }
        #endregion

        public Index()
        {
            InitializeComponent();
            this.Loaded += Index_Loaded;
            // BtnGetKey is assigned before the behavior is added, because the behavior refers to
            // it only by the name "BtnGetKey".
            BtnGetKey = btnGetKey;
            Interaction.GetBehaviors(this).Add(new BindingUIControlToVMBehavior() { ControlFeildName = "BtnGetKey", ViewModelFeildName = "BtnGetKeyCtl" });
        }
        /// <summary>
        /// 窗口加载完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Index_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the page re-enters the visual tree; once setup has
            // finished, later calls do nothing.
            if (_loded)
            {
                return;
            }
            Theme theme = new Theme("DorrevexTheme", "DevExpress.Xpf.Themes.DorrevexTheme.v14.1", "Standard Themes", null, null);
            theme.AssemblyName = "DevExpress.Xpf.Themes.DorrevexTheme.v14.1";
            // Registration is skipped when a theme with this full name already exists, so it is
            // registered only once however many times pages load.
            if (!Theme.Themes.Any(t => t.FullName.Equals("DevExpress.Xpf.Themes.DorrevexTheme.v14.1")))
            {
                Theme.RegisterTheme(theme);
            }
            ThemeManager.SetTheme(this, theme);

            if (this.CaseInfo != null)
            {
                Interaction.GetBehaviors(this).Add(new BindingUIControlToVMBehavior() { ControlFeildName = "CaseInfo", ViewModelFeildName = "CaseInfo" });
            }
            NaviServer = NavigationService.GetNavigationService(this);
            // If no navigation service is found yet, the handler returns before _loded is set, so
            // the next Loaded runs the whole setup again.
            if (NaviServer == null)
            {
                return;
            }
            Interaction.GetBehaviors(this).Add(new BindingUIControlToVMBehavior() { ControlFeildName = "NaviServer", ViewModelFeildName = "NavigationService" });
            _loded = true;
        }

        #region FoldOnLoaded
        private bool _loded = false;
        #endregion
        #region FoldNaviServer
        private NavigationService _naviServer = null;

        public NavigationService NaviServer
        {
            get { return _naviServer; }
            set { _naviServer = value; }
        }
        #endregion
        #region FoldBtnGetKey
        private Button _btnGetKey;

        public Button BtnGetKey
        {
            get { return _btnGetKey; }
            set { _btnGetKey = value; }
        }
        #endregion

        private void TextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // This uses the page's own NavigationService property rather than NaviServer.
            if (NavigationService == null)
            {
                return;
            }
            var page = new HelpPage();
            NavigationService.Navigate(page);
        }
    }
}
