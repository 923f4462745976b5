/*
 * Forwards the progress control's start, stop and exit events to the EncryptFileAnalysis view
 * model. Each result is written into IsContinue, so the control proceeds only when the view model
 * accepts.
 */
using System.Windows;
using System.Windows.Controls;
using DORREVEX.DF.Domain;
using DORREVEX.Presentation.Core.Control;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// FileEncrypt.xaml 的交互逻辑
    /// </summary>
    public partial class FileEncrypt : UserControl
    {
        /// <summary>
        /// The view model is looked up on every access rather than cached.
        /// </summary>
        EncryptFileAnalysis EncryptFileAnalysis { get { return this.GetViewModel<EncryptFileAnalysis>(); } }

        private void ProgressControl_OnStar(object sender, ProgressControlEventArgs e)
        {
            // A false result from Star, such as after a caught failure, tells the control not to
            // continue.
            e.IsContinue = EncryptFileAnalysis.Star();
        }

        private void ProgressControl_OnStop(object sender, ProgressControlEventArgs e)
        {
            e.IsContinue = EncryptFileAnalysis.Stop();
        }

        private void ProgressControl_OnExit(object sender, ProgressControlEventArgs e)
        {
            e.IsContinue = EncryptFileAnalysis.Exit();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Gives the start button focus once the control is loaded.
            progress.FocusStarButton();
        }
    }
}
