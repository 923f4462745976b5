/*
 * Code-behind for a user control that hosts a progress control. It passes the control's start,
 * stop and exit events to the page's ThumbFileViewModel and focuses the start button once the
 * control is loaded. Each handler fetches the view model afresh and writes its boolean result into
 * e.IsContinue, so a false return from the view model tells the progress control not to go on.
 */
using System.Windows;
using System.Windows.Controls;
using System.Wpf.Control;

using System.Windows.Interactivity;
using GalaSoft.MvvmLight.Ioc;

using System.Wpf.Navigation;
using System.Wpf.Router;

using DORREVEX.Presentation.Core;
using DORREVEX.Presentation.Core.Control;
using DORREVEX.DF.Domain;

using DORREVEX.DF.FoundationService.DisplayNameFormat;

using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.XDD.Control;
using DORREVEX.DF.ExternalCore;
using DORREVEX.DF.PythonInterface;
using DORREVEX.XDD.Control.ViewModel;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Bars;
using System.Windows.Media.Effects;


namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// ThumbFile.xaml 的交互逻辑
    /// </summary>
    public partial class ThumbFile : UserControl
    {
        public ThumbFile()
        {
            InitializeComponent();
        }

        private void ProgressControl_OnStar(object sender, ProgressControlEventArgs e)
        {
            ThumbFileViewModel vm = this.GetViewModel<ThumbFileViewModel>();

            // 开始检查 
            e.IsContinue = vm.Star();
        }

        private void ProgressControl_OnStop(object sender, ProgressControlEventArgs e)
        {
            ThumbFileViewModel vm = this.GetViewModel<ThumbFileViewModel>();

            e.IsContinue = vm.Stop();
        }

        private void ProgressControl_OnExit(object sender, ProgressControlEventArgs e)
        {
            ThumbFileViewModel vm = this.GetViewModel<ThumbFileViewModel>();

            e.IsContinue = vm.Exit();       
        }

        /// <summary>
        /// Gives focus to the start button once the control is loaded, so the user can start
        /// straight away from the keyboard.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            progress.FocusStarButton();
        }
    }
}
