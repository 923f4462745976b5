/*
 * Code-behind for a WPF user control that passes the assigned Case on to its mulitiview element
 * and, when asked to delete data, clears that element's tree or selection.
 */
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// FileEncryptManager.xaml 的交互逻辑
    /// </summary>
    public partial class FileEncryptManager : System.Wpf.Control.BaseUserControl, IView
    {
        Case _Case;
        public FileEncryptManager()
        {
            InitializeComponent();
        }

        #region IViewComponent 成员

        public override void DeleteDatas()
        {
            if (mulitiview != null)
            {
                // A multi-view with an owning tree view is cleared as a whole tree; otherwise only
                // its selected value is reset.
                if (mulitiview.OwnerTreeView != null)
                    mulitiview.OwnerTreeView.ClearTreeView();
                else
                    mulitiview.CurrentSelectedValue = null;
            }
        }

        public Case Case
        {
            get
            {
                return _Case;
            }
            set
            {
                _Case = value;
                // The same case is passed to mulitiview so that the field and the hosted view stay
                // in step.
                mulitiview.Case = value;
            }
        }

        #endregion
    }
}
