/*
 * User control that creates its own QQAuthViewModel, hands that view model a reference back to the
 * control through ViewPage, and uses it as the DataContext. Once the control has loaded, its
 * Visibility is bound two-way to the View.Visibility path of that view model. CurrentCase holds
 * the case for the page.
 */
using DORREVEX.DF.Presentation.ViewControl;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DORREVEX.DF.Domain;
namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// QQAuthorization.xaml 的交互逻辑
    /// </summary>
    public partial class QQAuthorization : UserControl
    {
        // QQ授权页面的_vm
        private QQAuthViewModel _vm { get; set; }

        /// <summary>
        /// Registered with a null default, so CurrentCase stays null until a binding or caller sets
        /// it.
        /// </summary>
        public static readonly DependencyProperty CurrentCaseProperty =
        DependencyProperty.Register("CurrentCase", typeof(Case), typeof(QQAuthorization), new PropertyMetadata(null));
        public Case CurrentCase
        {
            get { return (Case)this.GetValue(CurrentCaseProperty); }
            set { this.SetValue(CurrentCaseProperty, value); }
        }
        public QQAuthorization()
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                CurrentCase = null;
            }
            InitializeComponent();
            // 初始化绑定datacontract
            // 绑定Page给ViewModel
            _vm = new QQAuthViewModel();
            _vm.ViewPage = this;

            // 设置DataContext
            this.DataContext = _vm;

            // 开启绑定激活机制
            this.Loaded += (s, e) =>
            {
                // Built in Loaded rather than in the constructor; calling SetBinding again on a
                // later Loaded replaces the earlier binding instead of adding another.
                Binding binding = new Binding("View.Visibility");
                binding.Mode = BindingMode.TwoWay;
                this.SetBinding(QQAuthorization.VisibilityProperty, binding);

            };
        }

    }
}
