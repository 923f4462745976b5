/*
 * Code-behind for the mirror view. It forwards the progress control's start, stop and exit events
 * to the E01MirrorViewModel bound to this control. When the view model returns false, it sets
 * IsContinue to false so the progress control does not carry on with that step.
 */
using System.Windows;
using System.Windows.Controls;

using DORREVEX.XDD.Control;
using DORREVEX.Presentation.Core.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// E01Mirror.xaml 的交互逻辑
    /// </summary>
    public partial class E01Mirror : UserControl
    {
        public E01Mirror()
        {
            InitializeComponent();
        }

        private void progress_OnStar(object sender, ProgressControlEventArgs e)
        {
            E01MirrorViewModel vm = this.GetViewModel<E01MirrorViewModel>();
            // A false result from Star cancels the start.
            if (!vm.Star())
            {
                e.IsContinue = false;
                return;
            }
        }

        private void progress_OnStop(object sender, ProgressControlEventArgs e)
        {
            E01MirrorViewModel vm = this.GetViewModel<E01MirrorViewModel>();
            if (!vm.Stop())
            {
                e.IsContinue = false;
            }
        }

        private void progress_OnExit(object sender, ProgressControlEventArgs e)
        {
            E01MirrorViewModel vm = this.GetViewModel<E01MirrorViewModel>();
            if (!vm.Exit())
            {
                e.IsContinue = false;
            }
        }
    }
}
