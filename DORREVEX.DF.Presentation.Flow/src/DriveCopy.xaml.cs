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
    /// DriveCopy.xaml 的交互逻辑
    /// </summary>
    public partial class DriveCopy : UserControl, IView
    {
        #region IView成员

        /// <summary>获取或设置当前查看的案件</summary>
        public Case Case { get; set; }

        #endregion
    }
}
