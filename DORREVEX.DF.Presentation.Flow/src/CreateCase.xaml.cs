/*
 * Puts keyboard focus on the case name text box from the control's load handler.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Utility;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// CreateCase.xaml 的交互逻辑
    /// </summary>
    public partial class CreateCase : UserControl
    {
        /// <summary>
        /// NoInlining stops the JIT from inlining this handler into its callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            tb_caseName.Focus();
        }
    }
}
