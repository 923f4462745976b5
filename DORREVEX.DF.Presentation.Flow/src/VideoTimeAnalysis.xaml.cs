/*
 * Code-behind that forwards the progress control's start, stop and exit events to
 * VideoTimeAnalysisViewModel. Each handler passes the view model method's Boolean result back as
 * IsContinue, which decides whether the control's normal handling goes on. On load, the start
 * button gets focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using DORREVEX.Presentation.Core.Control;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// VideoTimeAnalysis.xaml 的交互逻辑
    /// </summary>
    public partial class VideoTimeAnalysis : UserControl
    {
        private void ProgressControl_OnStar(object sender, ProgressControlEventArgs e)
        {
            // The view model is looked up each time an event fires rather than being kept in a
            // field.
            var model = this.GetViewModel<VideoTimeAnalysisViewModel>();
            e.IsContinue = model.Star();// IsContinue = "true"  继续执行常规算法   ,IsContinue = "false"  取消继续执行常规算法
        }
        private void ProgressControl_OnStop(object sender, ProgressControlEventArgs e)
        {
            var model = this.GetViewModel<VideoTimeAnalysisViewModel>();
            e.IsContinue = model.Stop();
        }
        private void ProgressControl_OnExit(object sender, ProgressControlEventArgs e)
        {
            var model = this.GetViewModel<VideoTimeAnalysisViewModel>();
            e.IsContinue = model.Exit();// IsContinue = "true"  继续执行常规算法   ,IsContinue = "false"  取消继续执行常规算法
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Progress.FocusStarButton();// 获取默认焦点(按钮=开始)
        }
    }
}
