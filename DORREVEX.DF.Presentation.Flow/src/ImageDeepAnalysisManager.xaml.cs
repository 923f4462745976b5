/*
 * Hosts the multi-view for image deep analysis results and keeps its Case in step: setting Case
 * stores it and also passes it to mulitiview. DeleteDatas clears the owner tree view and the
 * current selection, skipping any part that is null.
 */
using System.Windows;
using System.Windows.Controls;
using System.Wpf.Control;
using DORREVEX.DF.Domain;
using DORREVEX.DF.PersistableService;
using DORREVEX.DF.Presentation.ViewControl;


namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// ImageDeepAnalysisManager.xaml 的交互逻辑
    /// </summary>
    public partial class ImageDeepAnalysisManager : BaseUserControl, IView
    {
        Case _Case;

        public Case Case
        {
            get { return _Case; }
            set 
            {
                _Case = value;
                mulitiview.Case = value;
            }
        }

        public ImageDeepAnalysisManager()
        {
            InitializeComponent();
        }

        public override void DeleteDatas()
        {
            if (mulitiview != null)
            {
                if (mulitiview.OwnerTreeView != null)
                {
                    mulitiview.OwnerTreeView.ClearTreeView();
                }
                // The selection is cleared even when no tree view is attached.
                mulitiview.CurrentSelectedValue = null;
            }
        }
    }
}
