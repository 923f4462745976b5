using DORREVEX.Presentation.Core.Control;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// MemoryMirror.xaml 的交互逻辑
    /// </summary>
    public partial class MemoryMirror
    {
        #region 方法

        /// <summary>
        /// 构造函数
        /// </summary>
        public MemoryMirror()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 监控开始事件
        /// </summary>
        /// <param name="sender">事件触发者</param>
        /// <param name="e">事件参数</param>
        private void ProgressControl_OnStar(object sender, ProgressControlEventArgs e)
        {
            var viewModel = this.GetViewModel<MemoryMirrorViewModel>();
            // The view model's result decides whether the progress control goes on with starting.
            e.IsContinue = viewModel.Star();
        }

        /// <summary>
        /// 监控暂停
        /// </summary>
        /// <param name="sender">事件触发者</param>
        /// <param name="e">事件参数</param>
        private void ProgressControl_OnStop(object sender, ProgressControlEventArgs e)
        {
            var viewModel = this.GetViewModel<MemoryMirrorViewModel>();
            // Stop may be refused; a false result keeps the control from treating the run as
            // stopped.
            e.IsContinue = viewModel.Stop();
        }

        /// <summary>
        /// 监控退出
        /// </summary>
        /// <param name="sender">事件触发者</param>
        /// <param name="e">事件参数</param>
        private void ProgressControl_OnExit(object sender, ProgressControlEventArgs e)
        {
            var viewModel = this.GetViewModel<MemoryMirrorViewModel>();
            // Exit goes through the view model too, so it can veto leaving while imaging is under
            // way.
            e.IsContinue = viewModel.Exit();
        }

        #endregion
    }
}
