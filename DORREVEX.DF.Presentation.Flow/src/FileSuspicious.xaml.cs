/*
 * Code-behind for a control that passes the start, stop and exit events of its progress control to
 * a FileSuspiciousViewModel fetched with GetViewModel. Each handler writes the view model's result
 * back into e.IsContinue. On load, focus goes to the start button, so the control can be started
 * from the keyboard.
 */
using System.Windows;
using System.Wpf.Control;
using System.Windows.Markup;
using System.Windows.Annotations;
using System.Windows.Controls;
using System.Windows.Documents.Serialization;
using System.Windows.Annotations.Storage;
using System.Windows.Ink;
using DORREVEX.Presentation.Core;
using DORREVEX.Presentation.Core.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// FileSuspicious.xaml 的交互逻辑
    /// </summary>
    public partial class FileSuspicious : UserControl
    {
        public FileSuspicious()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 当点击开始图标
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProgressControl_OnStar(object sender, ProgressControlEventArgs e)
        {
            // The view model is fetched again on every event and never kept in a field.
            var _viewmodel = this.GetViewModel<FileSuspiciousViewModel>();
            // The boolean from Star is copied into IsContinue, so the view model's answer reaches
            // the progress control that raised the event.
            e.IsContinue = _viewmodel.Star();
        }
        /// <summary>
        /// 当点击停止图标
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProgressControl_OnStop(object sender, ProgressControlEventArgs e)
        {
            var _viewmodel = this.GetViewModel<FileSuspiciousViewModel>();
            e.IsContinue = _viewmodel.Stop();
        }
        /// <summary>
        /// 当点击退出图标
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProgressControl_OnExit(object sender, ProgressControlEventArgs e)
        {
            var _viewmodel = this.GetViewModel<FileSuspiciousViewModel>();
            e.IsContinue = _viewmodel.Exit();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.progress.FocusStarButton();
        }
    }
}
