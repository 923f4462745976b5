/*
 * Hosts the report export dialog's content: AutoForensicsReportLogic creates it, sets Case, and
 * shows it in a window whose DataContext is the report view model.
 */
using System.Wpf.Control;
using System.Windows;
using System.Windows.Controls;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.Presentation.Core;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// Interaction logic for AutoForensicsReport.xaml
    /// </summary>
    public partial class AutoForensicsReport : UserControl, IView
    {
        public AutoForensicsReport()
        {
            // Loads the XAML layout only; Case stays null until the caller assigns it.
            InitializeComponent();
        }

        /// <summary>
        /// 当前操作的Case对象
        /// </summary>
        public Case Case { get; set; }
    }
}
