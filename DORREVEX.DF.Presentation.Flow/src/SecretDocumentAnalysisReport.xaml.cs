/*
 * Code-behind for the FileAnalysisReport user control: the constructor loads its XAML through
 * InitializeComponent, and the control exposes a settable Case.
 */
using System.Windows.Controls;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.ViewControl;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// SecretDocumentAnalysisReport.xaml 的交互逻辑
    /// </summary>
    public partial class FileAnalysisReport : UserControl, IView
    {
        public FileAnalysisReport()
        {
            InitializeComponent();
        }

        public Case Case { get; set; }
    }
}
