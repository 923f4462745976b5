/*
 * Code-behind for a user control that loads its XAML layout and holds the Case it shows as a plain
 * settable property under the IView contract.
 */
using System.Windows;
using System.Windows.Controls;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.ViewControl;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// DriveCheck.xaml 的交互逻辑
    /// </summary>
    public partial class DriveCheck : UserControl, IView
    {
        public DriveCheck()
        {
            this.InitializeComponent();
        }

        #region IView成员
        public Case Case
        {
            get;
            set;
        }
        #endregion
    }
}
