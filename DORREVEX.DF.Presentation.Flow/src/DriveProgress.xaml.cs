/*
 * Code-behind for a progress panel whose up and down buttons scroll the element tb by a fixed step
 * of 12 units in either direction.
 */
using System.Windows;
using System.Windows.Controls;
using DORREVEX.DF.Domain;
using DORREVEX.DF.DeviceService;
using DORREVEX.DF.Domain.Localization;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 镜像简要信息界面
    /// </summary>
    public partial class DriveProgress : UserControl
    {
        private void upButtonClick(object sender, RoutedEventArgs e)
        {
            // Subtracting the step from the current offset moves the view 12 units toward the top.
            tb.ScrollToVerticalOffset(tb.VerticalOffset - 12);
        }

        private void downButtonClick(object sender, RoutedEventArgs e)
        {
            // Adding the step moves the view 12 units toward the bottom.
            tb.ScrollToVerticalOffset(tb.VerticalOffset + 12);
        }

        private void btStop_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
