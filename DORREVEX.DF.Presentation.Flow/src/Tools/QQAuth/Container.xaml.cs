/*
 * Code-behind that hosts the login flow's navigation frame and gives it to the view model once the
 * control has loaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Control;
using System.Windows.Controls;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.LogicObject;
using DORREVEX.DF.Presentation.Model;
using DORREVEX.DF.PythonInterface.QQAuth;
using Forms = System.Windows.Forms;
using MessageForm = DORREVEX.DF.Presentation.LogicObject.Form;

namespace DORREVEX.DF.Presentation.Flow.Tools.QQAuth
{
    /// <summary>
    /// Container.xaml 的交互逻辑
    /// </summary>
    public partial class Container : UserControl
    {
        public Container()
        {
            InitializeComponent();
            // This runs on every Loaded event, and DataContext must already be a
            // ContainerViewModel or the cast fails.
            Loaded += (s, e) =>
            {
                var vm = (ContainerViewModel)DataContext;
                // The frame is assigned before Loaded executes because that command navigates
                // through UIFrame.
                vm.UIFrame = frame;
                vm.Loaded.Execute(null);
            };
        }
    }
}
