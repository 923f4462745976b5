/*
 * Hosts a progress-driven output view whose event handlers pass the progress control's start, stop
 * and exit events to a ResourceOutPutViewModel, fetched through GetViewModel on each call, and
 * also exposes a settable Case.
 */
namespace DORREVEX.DF.Presentation.Flow
{
    using System.Windows;
    using System.Windows.Controls;
    using DORREVEX.DF.Domain;
    using DORREVEX.DF.PersistableService;
    using DORREVEX.DF.Presentation.ViewControl;
    using DORREVEX.DF.Utility;
    using DORREVEX.XDD.Control;
    using DORREVEX.Presentation.Core.Control;
    using System.Windows.Controls.Primitives;
    using System.Windows.Threading;
    using DORREVEX.Presentation.Core;
    using DORREVEX.DF.PythonInterface;

    /// <summary>
    /// ResourceOutPut.xaml 的交互逻辑
    /// </summary>
    public partial class ResourceOutPut : UserControl, IView
    {

     

        #region 构造、析构、属性字段

        /// <summary>
        /// 构造函数
        /// </summary>
        public ResourceOutPut()
        {
            // Loads the control's XAML markup, so it must run before any named element in it is
            // used.
            InitializeComponent();
        }



        #region 属性字段

        /// <summary>
        /// 案件
        /// </summary>
        public Case Case
        {
            get;
            set;
        }

        #endregion

        #endregion

        #region 方法
        #region 事件响应
        /// <summary>
        /// When the view model's Star returns false, IsContinue is set to false to report back
        /// through the event arguments; on true the flag is left unchanged.
        /// </summary>
        private void progress_OnStar(object sender, ProgressControlEventArgs e)
        {
            if(!this.GetViewModel<ResourceOutPutViewModel>().Star())
            {
                e.IsContinue = false;
            }
        }

        /// <summary>
        /// Passes the stop request on to the view model; nothing is reported back through the event
        /// arguments.
        /// </summary>
        private void progress_OnStop(object sender, ProgressControlEventArgs e)
        {
            this.GetViewModel<ResourceOutPutViewModel>().Stop();
        }

        /// <summary>
        /// Passes the exit request on to the view model, the same way as stop.
        /// </summary>
        private void progress_OnExit(object sender, ProgressControlEventArgs e)
        {
            this.GetViewModel<ResourceOutPutViewModel>().Exit();
        }
        #endregion
        #endregion

    }
}
