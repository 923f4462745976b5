/*
 * Routes the progress control's start, stop and exit events to the file classification view model
 * and puts each call's boolean result into the event's IsContinue flag, so the view model decides
 * whether the control goes on; on load, keyboard focus goes to the start button.
 */
namespace DORREVEX.DF.Presentation.Flow
{
    using System.Windows;
    using DORREVEX.Presentation.Core.Control;
    using DORREVEX.XDD.Control;



    /// <summary>
    /// FileClassification.xaml 的交互逻辑
    /// </summary>
    public partial class FileClassification
    {
        #region 本地函数
        private void ProgressControl_OnStar(object sender, ProgressControlEventArgs e)
        {
            var vm = this.GetViewModel<FileClassificationViewModel>();
            e.IsContinue = vm.Star();
        }

        private void ProgressControl_OnStop(object sender, ProgressControlEventArgs e)
        {
            var vm = this.GetViewModel<FileClassificationViewModel>();
            e.IsContinue = vm.Stop();
        }

        private void ProgressControl_OnExit(object sender, ProgressControlEventArgs e)
        {
            var vm = this.GetViewModel<FileClassificationViewModel>();
            e.IsContinue = vm.Exit();
        }

        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
              this.progress.FocusStarButton();
        }
    }
}
