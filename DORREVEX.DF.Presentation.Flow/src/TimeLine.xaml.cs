/*
 * Code-behind that passes a progress control's start, stop and exit events to the page's
 * TimeLineViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Wpf.Control;
using DORREVEX.DF.Domain;
using System.Wpf.App;
using DORREVEX.Presentation.Core.Control;
using DORREVEX.DF.FoundationService.Localization;
using System.Wpf.Router;

using DORREVEX.DF.FoundationService.DisplayNameFormat;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// TimeLine.xaml 的交互逻辑
    /// </summary>
    public partial class TimeLine : UserControl
    {

        /// <summary>
        /// Only a false result changes e.IsContinue; on success the value the progress control
        /// already placed there is left unchanged.
        /// </summary>
        private void progress_OnStar(object sender, ProgressControlEventArgs e)
        {            
            if (!this.GetViewModel<TimeLineViewModel>().Star())
            {
                e.IsContinue = false;
            }
        }

        /// <summary>
        /// Stop and Exit follow the same rule: a failed call vetoes the progress control's next
        /// step.
        /// </summary>
        private void progress_OnStop(object sender, ProgressControlEventArgs e)
        {
            if (!this.GetViewModel<TimeLineViewModel>().Stop())
            {
                e.IsContinue = false;
            }
        }

        private void progress_OnExit(object sender, ProgressControlEventArgs e)
        {
            if (!this.GetViewModel<TimeLineViewModel>().Exit())
            {             
                e.IsContinue = false;
            }
        }

    }
}
