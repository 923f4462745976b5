/*
 * A user control that serves as the view for the basic system settings page and reports its
 * setting type as Basic.
 */
using System.Windows.Controls;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// Interaction logic for SystemSetBasic.xaml
    /// </summary>
    public partial class SystemSetBasic : UserControl, ISystemSetView
    {
        public SystemSetBasic()
        {
            InitializeComponent();
        }

        public SystemSetItemType GetSetType()
        {
            return SystemSetItemType.Basic;
        }
    }
}
