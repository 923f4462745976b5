/*
 * Code-behind for a user control that forwards the progress control's start, stop and exit events
 * to the FileAccessAnalysisViewModel found through GetViewModel. A start the view model refuses
 * cancels the run.
 */
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Controls;
using System.Wpf.Control;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.Presentation.Core.Control;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// FileAccessAnalysis.xaml 的交互逻辑
    /// </summary>
    public partial class FileAccessAnalysis : UserControl
    {
        public FileAccessAnalysis()
        {
            InitializeComponent();
        }

        void progress_OnStar(object sender, ProgressControlEventArgs e)
        {
            FileAccessAnalysisViewModel viewmodel = this.GetViewModel<FileAccessAnalysisViewModel>();
            if (!viewmodel.Star())
            {
                // When Star returns false, IsContinue is set to false so the progress control does
                // not go on with the run.
                e.IsContinue = false;
            }
        }
        /// <summary>
        /// Stop and Exit are passed straight to the view model and cannot cancel anything.
        /// </summary>
        void progress_OnStop(object sender, ProgressControlEventArgs e)
        {
            FileAccessAnalysisViewModel viewmodel = this.GetViewModel<FileAccessAnalysisViewModel>();
            viewmodel.Stop();
        }

        void progress_OnExit(object sender, ProgressControlEventArgs e)
        {
            FileAccessAnalysisViewModel viewmodel = this.GetViewModel<FileAccessAnalysisViewModel>();
            viewmodel.Exit();
        }

    }
}
