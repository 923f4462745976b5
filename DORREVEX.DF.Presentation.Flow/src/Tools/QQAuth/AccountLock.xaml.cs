/*
 * Code-behind for the AccountLock user control; its constructor only loads the XAML-defined
 * layout, so any behavior comes from the markup and its bindings.
 */
using System.Windows;
using System.Windows.Control;
using System.Windows.Controls;
using DORREVEX.DF.Presentation.Model;
using DORREVEX.DF.PythonInterface.QQAuth;
using DORREVEX.DF.Utility.Python;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow.Tools.QQAuth
{
    /// <summary>
    /// AccountLock.xaml 的交互逻辑
    /// </summary>
    public partial class AccountLock : UserControl
    {
        public AccountLock()
        {
            InitializeComponent();
        }
    }
}
