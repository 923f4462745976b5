/*
 * Code-behind for a user control that only loads its XAML layout and keeps no state.
 */
using System.Windows;
using System.Windows.Controls;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// DriveLog.xaml 的交互逻辑
    /// </summary>
    public partial class DriveLog : UserControl
    {
        public DriveLog()
        {
            this.InitializeComponent();
        }
    }
}
