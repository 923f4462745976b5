/*
 * Shows a login QR code and lets the user close the hosting window to choose another way. On load
 * the page sets IsQrLoading and asks QQLoginService to start a QR login, passing PictureQRCallback
 * and itself. The callback turns the returned bytes into a bitmap exposed through ImageSource and
 * clears the loading flag. On unload the service is released. Each property setter raises
 * PropertyChanged so bindings refresh.
 */
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow.Tools.QQAuth.LoginTypePage
{
    /// <summary>
    /// QRCodeLogin.xaml 的交互逻辑
    /// </summary>
    public partial class QRCodeLogin : Page, INotifyPropertyChanged, IWindowOpretions
    {
        #region 委托属性

        //取消按钮
        private ICommand _btnOtherWay;

        private Case _caseInfo;

        private string _fullPath;

        private ImageSource _imageSource;

        private bool _isQrLoading;

        #endregion

        #region 构造函数

        /// <summary>
        /// When viewModel is null the page becomes its own DataContext, so bindings resolve against
        /// its ImageSource, IsQrLoading and CaseInfo properties.
        /// </summary>
        protected QRCodeLogin(object viewModel)
        {
            //变化导致control销毁
            KeepAlive = false;

            if (viewModel != null) DataContext = viewModel;
            else DataContext = this;

            InitializeComponent();
        }

        public QRCodeLogin(Case caseInfo, object viewModel) : this(viewModel)
        {
            CaseInfo = caseInfo;
        }

        #endregion

        #region 属性

        public event PropertyChangedEventHandler PropertyChanged;

        public ICommand BtnOtherWay
        {
            // The command is created on first access and cached, so every read returns the same
            // instance.
            get { return _btnOtherWay ?? (_btnOtherWay = new RelayCommand(OtherWay)); }
        }

        public Case CaseInfo
        {
            get { return _caseInfo; }
            set
            {
                _caseInfo = value;
                NotifyProp("CaseInfo");
            }
        }

        public ImageSource ImageSource
        {
            get { return _imageSource; }
            set
            {
                _imageSource = value;
                NotifyProp("ImageSource");
            }
        }

        public bool IsQrLoading
        {
            get { return _isQrLoading; }
            set
            {
                _isQrLoading = value;
                NotifyProp("IsQrLoading");
            }
        }

        /// <summary>
        /// Explicit interface implementation that hands out the page's own NavigationService.
        /// </summary>
        NavigationService IWindowOpretions.NavigationService
        {
            get { return NavigationService; }
        }

        #endregion

        #region 切换登录界面

        public void CloseWindow()
        {
            Window.GetWindow(this).Close();
        }

        #endregion

        #region 私有方法

        private void OtherWay()
        {
            CloseWindow();
        }

        protected void NotifyProp(string prop = "")
        {
            // Null, empty or whitespace names raise nothing, so the empty default never signals
            // that all properties changed.
            if (!string.IsNullOrWhiteSpace(prop))
            {
                //事件挂上了么？
                var propchanged = PropertyChanged;
                // The handler is read into a local first, so a handler removed between the null
                // check and the call cannot cause a null invocation.
                if (propchanged != null)
                {
                    propchanged(this, new PropertyChangedEventArgs(prop));
                }
            }
        }

        #region 事件

        private void First_loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing here makes the theme setup run on the first load only.
            Loaded -= First_loaded;
            var theme = new Theme("DorrevexTheme", "DevExpress.Xpf.Themes.DorrevexTheme.v14.1", "Standard Themes");
            theme.AssemblyName = "DevExpress.Xpf.Themes.DorrevexTheme.v14.1";
            // The theme is registered only when no theme with this full name exists, so later
            // pages do not register it again.
            if (!Theme.Themes.Any(t => t.FullName.Equals("DevExpress.Xpf.Themes.DorrevexTheme.v14.1")))
            {
                //系统的方式
                Theme.RegisterTheme(theme);
            }
            // Applies the theme to this page.
            ThemeManager.SetTheme(this, theme);
        }

        private void QRCodeLogin_Loaded(object sender, RoutedEventArgs e)
        {
            IsQrLoading = true;
            // The service receives this page together with the callback that will deliver the QR
            // image bytes.
            QQLoginService.Instance.LoginByQRCode(PictureQRCallback, this);
        }

        private void PictureQRCallback(byte[] picBuffer)
        {
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.StreamSource = new MemoryStream(picBuffer);
            // OnLoad makes EndInit read the whole stream, so the bitmap no longer depends on the
            // MemoryStream afterwards.
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.EndInit();
            ImageSource = bitmap;
            IsQrLoading = false;
        }

        private void QRCodeLogin_Unloaded(object sender, RoutedEventArgs e)
        {
            // The service is released whenever the page unloads, pairing with the login started on
            // load.
            QQLoginService.Instance.Release();
        }

        #endregion

        #endregion
    }
}
