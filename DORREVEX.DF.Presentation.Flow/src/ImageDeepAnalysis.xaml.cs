/*
 * Forwards the progress control's start, stop and exit events to the ImageDeepAnalysisVM taken
 * from this control, copying each call's bool result into e.IsContinue so the control knows
 * whether to proceed. When the control loads, the start button gets focus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Wpf.Control;
using DORREVEX.Presentation;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.XDD.Control;
using DORREVEX.Presentation.Core.Control;


namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// ImageDeepAnalysis.xaml 的交互逻辑
    /// </summary>
    public partial class ImageDeepAnalysis : UserControl
    {
        public ImageDeepAnalysis()
        {
            InitializeComponent();
            this.Loaded += UserControl_Loaded;
        }

        #region ProgressControl相关交互
        private void ProgressControl_OnStar(object sender, ProgressControlEventArgs e)
        {
            var vm = this.GetViewModel<ImageDeepAnalysisVM>();
            // A false from Star, such as when the analysis call throws, leaves e.IsContinue false
            // for the progress control.
            e.IsContinue = vm.Star();
        }
        private void ProgressControl_OnStop(object sender, ProgressControlEventArgs e)
        {
            var vm = this.GetViewModel<ImageDeepAnalysisVM>();
            e.IsContinue = vm.Stop();
        }

        private void ProgressControl_OnExit(object sender, ProgressControlEventArgs e)
        {
            var vm = this.GetViewModel<ImageDeepAnalysisVM>();
            e.IsContinue = vm.Exit();
        }
        #endregion

        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            progress.FocusStarButton();
        }
    }
}
