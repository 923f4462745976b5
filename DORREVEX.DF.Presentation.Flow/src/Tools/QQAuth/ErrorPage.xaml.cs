/*
 * Shows one of two lock panels, DeviceLock or AccountLock, in a content area on a WPF page that
 * binds to itself. The panel is chosen either by navigation extra data in Navigated or by toggle
 * buttons inside a stack panel. Each property setter raises PropertyChanged so the XAML updates
 * the selected-button flags and the hosted ContentCtrl. A back command returns through the page's
 * NavigationService.
 */
using GalaSoft.MvvmLight.Command;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Navigation;

namespace DORREVEX.DF.Presentation.Flow.Tools.QQAuth
{
    /// <summary>
    /// ErrorPage.xaml 的交互逻辑
    /// </summary>
    public partial class ErrorPage :  Page, INotifyPropertyChanged
    {
        public ErrorPage()
        {
            InitializeComponent();
            // The page is its own DataContext, so XAML bindings resolve against ContentCtrl, the
            // two flags and Btn_BackCommand declared here.
            this.DataContext = this;
        }
        private bool _isSelectDeviceLockButton;
        /// <summary>
        /// 选择设备锁按钮
        /// </summary>
        public bool IsSelectDeviceLockButton
        {
            get { return _isSelectDeviceLockButton; }
            set
            {
                _isSelectDeviceLockButton = value;
                this.NotifyPropertyChange("IsSelectDeviceLockButton");
            }
        }

        private bool _isAccountLockChecked;
        /// <summary>
        ///选择账户锁按钮
        /// </summary>
        public bool IsAccountLockChecked
        {
            get { return _isAccountLockChecked; }
            set
            {
                _isAccountLockChecked = value;
                this.NotifyPropertyChange("IsAccountLockChecked");
            }
        }
        /// <summary>
        /// Holds the panel currently shown; setting it raises PropertyChanged so a bound presenter
        /// swaps in the new control.
        /// </summary>
        object _contentCtrl;
        public object ContentCtrl
        {
            get { return _contentCtrl; }
            set { _contentCtrl = value; this.NotifyPropertyChange("ContentCtrl"); }
        }

        /// <summary>
        /// Raises the event only when a handler is attached; with no subscribers it does nothing.
        /// </summary>
        protected void NotifyPropertyChange(string prop)
        {
            if (null != PropertyChanged)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// Null ExtraData leaves the page unchanged; any string other than "deviceLock"
        /// (case-sensitive) selects the account lock panel.
        /// </summary>
        internal void Navigated(object sender, NavigationEventArgs e)
        {
            if (e.ExtraData != null)
            {
                if (e.ExtraData.ToString() == "deviceLock")
                {
                    IsSelectDeviceLockButton = true;
                    var dl = new DeviceLock();
                    dl.ReTry += Dl_ReTry;
                    ContentCtrl = dl;
                }
                else
                {
                    IsAccountLockChecked = true;
                    AccountLock a = new AccountLock();
                    ContentCtrl = a;
                }
            }
        }

        private void Dl_ReTry(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Makes the stack panel's toggle buttons act like radio buttons: the button that raised
        /// Checked stays on and every other child is unchecked.
        /// </summary>
        private void StackPanel_Checked(object sender, RoutedEventArgs e)
        {
            ToggleButton rb = e.OriginalSource as ToggleButton;
            if (rb == null)
                return;

            foreach (var item in (sender as System.Windows.Controls.StackPanel).Children)
            {
                // Each child is treated as a ToggleButton, so the panel is expected to hold only
                // those.
                var tb = item as ToggleButton;
                if (rb == tb)
                    continue;
                tb.IsChecked = false;
            }

            // The checked button's Tag picks the panel; any tag other than "DeviceLock" shows the
            // account lock, and a new control is created on each check.
            if (rb.Tag.ToString() == "DeviceLock")
            {
                var dl = new DeviceLock();
                dl.ReTry += Dl_ReTry;
                ContentCtrl = dl;
            }
            else
            {
                AccountLock a = new AccountLock();
                ContentCtrl = a;
            }
        }
        public ICommand Btn_BackCommand
        {
            // A new RelayCommand is built on every read of this property.
            get { return new RelayCommand(Btn_Back); }
        }
        private void Btn_Back()
        {
            // Does nothing when the page has no navigation host or there is no earlier journal
            // entry.
            if (null != NavigationService && NavigationService.CanGoBack)
            {
                NavigationService.GoBack();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
