/*
 * A user control whose code-behind holds only the ColumnsSource dependency property, a sequence of
 * IGridViewColumn items that can be supplied by binding.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 制表列选择器
    /// </summary>
    public partial class GridViewColumnChooser : UserControl
    {
        public GridViewColumnChooser()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 绑定到DataGrid的Columns属性
        /// </summary>
        public IEnumerable<IGridViewColumn> ColumnsSource
        {
            // The CLR wrapper reads and writes the dependency property store, so bindings and
            // direct assignments share one value.
            get { return (IEnumerable<IGridViewColumn>)GetValue(ColumnsSourceProperty); }
            set { SetValue(ColumnsSourceProperty, value); }
        }

        /// <summary>
        /// The property is registered with a default of null, so the control has no columns until a
        /// source is set.
        /// </summary>
        public static readonly DependencyProperty ColumnsSourceProperty = DependencyProperty.Register("ColumnsSource", typeof(IEnumerable<IGridViewColumn>), typeof(GridViewColumnChooser), new UIPropertyMetadata(null));

    }
}
