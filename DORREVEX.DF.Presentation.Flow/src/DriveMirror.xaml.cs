/*
 * Code-behind for a user control that loads its XAML layout and exposes the Case it shows, through
 * the IView contract, as a plain settable property with no logic behind it.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DORREVEX.DF.DeviceService;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.Presentation.ViewControl.MessageBox;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// DriveMirror.xaml 的交互逻辑
    /// </summary>
    public partial class DriveMirror : UserControl, IView
    {
        public DriveMirror()
        {
            InitializeComponent();
        }
        #region IView成员

        /// <summary>获取或设置当前查看的案件</summary>
        public Case Case { get; set; }

        #endregion
    }
}
