/*
 * Copies a value from the associated element into a same-named property of its DataContext, once,
 * when the behavior is attached. The target property is found by reflection on the DataContext's
 * runtime type, and the source is either a named property of the element or, when ControlFeildName
 * is blank, the element itself. Nothing is copied after attaching, and OnDetaching only calls the
 * base, so later changes on either side are not synchronised.
 */
namespace DORREVEX.DF.Presentation.Flow.Behaviors
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Interactivity;

    /// <summary>
    /// 绑定界面控件属性值到视图模型上
    /// </summary>
    public class BindingUIControlToVMBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty ViewModelFeildNameProperty= DependencyProperty.Register("ViewModelFeildName", typeof(string), typeof(BindingUIControlToVMBehavior),new PropertyMetadata());

        public static readonly DependencyProperty ControlFeildNameProperty = DependencyProperty.Register("ControlFeildName", typeof(string), typeof(BindingUIControlToVMBehavior), new PropertyMetadata());

        #region Propeties

        /// <summary>
        /// 视图模型字段名
        /// </summary>
        public string ViewModelFeildName
        {
            get { return (string)GetValue(ViewModelFeildNameProperty); }
            set { SetValue(ViewModelFeildNameProperty, value); }
        }

        /// <summary>
        /// 控件字段名
        /// 为空时，使用AssociatedObject当前值进行赋值
        /// </summary>
        public string ControlFeildName
        {
            get { return (string)GetValue(ControlFeildNameProperty); }
            set { SetValue(ControlFeildNameProperty, value); }
        }

        #endregion

        protected override void OnAttached()
        {
            base.OnAttached();

            if (AssociatedObject == null)
                return;

            // Without a target property name there is nothing to set, so attaching does nothing.
            if (string.IsNullOrWhiteSpace(ViewModelFeildName))
                return;

            // DataContext is read only here; if it is assigned after the behavior attaches,
            // nothing is copied.
            var viewModel = AssociatedObject.DataContext;

            if (viewModel == null)
                return;
            var viewModelPropertyInfoS = viewModel.GetType().GetProperties();
            if (viewModelPropertyInfoS == null || !viewModelPropertyInfoS.Any())
                return;

           
            foreach (var viewModelPropertyInfo in viewModelPropertyInfoS)
            {
                // Matching uses an exact, case-sensitive comparison of the property name.
                if (viewModelPropertyInfo.Name == ViewModelFeildName)
                {
                    if (string.IsNullOrWhiteSpace(ControlFeildName))
                    {
                        // With a blank ControlFeildName the element itself is stored, e.g. a view
                        // model property of type TextBox receives the TextBox the behavior is
                        // attached to.
                        viewModelPropertyInfo.SetValue(viewModel, AssociatedObject, null);
                        continue;
                    }

                    var controlPropertyInfo = AssociatedObject.GetType().GetProperty(ControlFeildName);

                    // An unknown control property name ends the whole method rather than skipping
                    // to the next candidate.
                    if (controlPropertyInfo == null)
                        return;

                    // PropertyInfo.SetValue throws if the control value cannot be assigned to the
                    // view model property's type.
                    viewModelPropertyInfo.SetValue(viewModel, controlPropertyInfo.GetValue(AssociatedObject), null);
                }
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
        }
    }
}
