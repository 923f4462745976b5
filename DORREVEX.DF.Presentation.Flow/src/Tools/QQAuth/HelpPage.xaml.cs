/*
 * Shows four fixed help images in a WPF page with a back button. The constructor fills an
 * observable collection with the images and exposes it as Images. Once the page has loaded, it
 * sets itself as its own data context so that XAML bindings can read Images. The button handler
 * returns to the previous journal entry when one exists.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DORREVEX.DF.Presentation.Flow.Tools.QQAuth
{
    /// <summary>
    /// HelpPage.xaml 的交互逻辑
    /// </summary>
    public partial class HelpPage : Page, INotifyPropertyChanged
    {
        #region  字段

        ObservableCollection<ImageSource> _iamges;

        #endregion
        #region 属性
        public HelpPage()
        {
            // With KeepAlive false, the navigation journal does not keep this instance after the
            // user navigates away.
            this.KeepAlive = false;
            InitializeComponent();
            _iamges = new ObservableCollection<ImageSource>();
            _iamges.Add(new BitmapImage(new Uri("pack://application:,,,/DORREVEX.DF.Presentation.Resources;component/Image/QQImg/b1.png")));
            _iamges.Add(new BitmapImage(new Uri("pack://application:,,,/DORREVEX.DF.Presentation.Resources;component/Image/QQImg/b2.png")));
            _iamges.Add(new BitmapImage(new Uri("pack://application:,,,/DORREVEX.DF.Presentation.Resources;component/Image/QQImg/b3.png")));
            _iamges.Add(new BitmapImage(new Uri("pack://application:,,,/DORREVEX.DF.Presentation.Resources;component/Image/QQImg/b4.png")));

            Loaded += HelpPage_Loaded;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<ImageSource> Images
        {
            get { return _iamges; }
            // Raising PropertyChanged lets bindings pick up a replaced collection, while
            // ObservableCollection reports adds and removes by itself.
            set { _iamges = value; OnPropertyChanged("Images"); }
        }


        #endregion
        #region  方法
        public void OnPropertyChanged(string prop)
        {
            if (PropertyChanged == null) return;
            PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // NavigationService is null when no navigation host holds the page, and CanGoBack
            // guards an empty back stack.
            if (NavigationService != null && NavigationService.CanGoBack)
            {
                NavigationService.GoBack();
            }
        }

        private void HelpPage_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = this;
        }
        #endregion
    }
}
