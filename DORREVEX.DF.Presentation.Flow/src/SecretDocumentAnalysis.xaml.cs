/*
 * Code-behind that forwards a progress control's start, stop and exit events to the view model,
 * and sets the view model's SecretTypes check states from an all box and an invert box, keeping
 * the two boxes consistent.
 */
using System.Linq;
using System.Windows;
using DORREVEX.DF.Domain;
using DORREVEX.Presentation.Core.Control;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// SecretDocumentAnalysis.xaml 的交互逻辑
    /// </summary>
    public partial class SecretDocumentAnalysis
    {
        public SecretDocumentAnalysis()
        {
            InitializeComponent();
        }

        private void progress_OnStar(object sender, ProgressControlEventArgs e)
        {
            myListbox.ItemContainerStyle = new Style();
            // When Star returns false the start did not go ahead, so the progress control is
            // stopped to match.
            if (this.GetViewModel<SecretDocumentAnalysisViewModel>().Star())
            {
                return;
            }
            progress.Stop();
        }

        private void progress_OnStop(object sender, ProgressControlEventArgs e)
        {
            this.GetViewModel<SecretDocumentAnalysisViewModel>().Stop();
        }

        private void progress_OnExit(object sender, ProgressControlEventArgs e)
        {
            this.GetViewModel<SecretDocumentAnalysisViewModel>().Exit();
        }

        private void cbAll_Click(object sender, RoutedEventArgs e)
        {
            foreach (var item in this.GetViewModel<SecretDocumentAnalysisViewModel>().SecretTypes)
            {
                item.IsChecked = cbAll.IsChecked.Value;
            }
            // Checking or clearing all types leaves nothing inverted, so the invert box is reset.
            cbAnti.IsChecked = false;
        }

        private void cbAnti_Click(object sender, RoutedEventArgs e)
        {
            foreach (var item in this.GetViewModel<SecretDocumentAnalysisViewModel>().SecretTypes)
            {
                item.IsChecked = !item.IsChecked;
            }
            // The all box ends checked only if every type is checked after flipping; for example,
            // [checked, unchecked] becomes [unchecked, checked], which gives false.
            cbAll.IsChecked = this.GetViewModel<SecretDocumentAnalysisViewModel>().SecretTypes.All(p => p.IsChecked);
        }
    }
}
