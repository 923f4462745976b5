using DevExpress.Xpf.Grid;
using System.Windows;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.XDD.Control;
namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 资源管理器
    /// </summary>
    public class ResourceManagerViewModel : TreeMulitiViewViewModelBase
    {
        /// <summary>
        /// Intentionally empty: this page removes nothing when asked to delete data.
        /// </summary>
        public override void DeleteDatas()
        {

        }
    }
}
