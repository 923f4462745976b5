/*
 * Builds the content of a single grid cell. It reads the column's field from the row by
 * reflection, then shows that value either through a data template or, when none is found, as
 * plain text.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace DORREVEX.XDD.Control
{
    /// <summary>
    /// The cells of GridView rows and TreeView nodes.
    /// </summary>
    internal static class Cells
    {
        /// <summary>
        /// The column's template (CellTemplate or TemplateKey resource) over an EditGridCellData, else the value as text.
        /// </summary>
        public static FrameworkElement Create(GridColumn column, object row, FrameworkElement owner)
        {
            var value = GetValue(row, column.FieldName);
            var key = (column.Tag as IGridViewColumn)?.TemplateKey;
            // The column's own CellTemplate wins; the resource named by TemplateKey is looked up
            // from the owner outward only when there is none.
            var template = column.CellTemplate ?? (string.IsNullOrEmpty(key) ? null : owner.TryFindResource(key) as DataTemplate);
            if (template == null)
            {
                return new TextBlock { Text = Convert.ToString(value), VerticalAlignment = VerticalAlignment.Center };
            }
            // The template binds to an EditGridCellData carrying both the whole row and the
            // field's value.
            return new ContentPresenter { Content = new EditGridCellData { RowData = new RowData { Row = row }, Value = value }, ContentTemplate = template };
        }

        public static object GetValue(object row, string field)
        {
            if (row == null || string.IsNullOrEmpty(field))
            {
                return null;
            }
            // Only a public, non-indexed property whose name matches exactly, case included, is
            // read; a missing one gives null.
            return row.GetType().GetProperties().FirstOrDefault(p => p.Name == field && p.GetIndexParameters().Length == 0)?.GetValue(row);
        }
    }
}
