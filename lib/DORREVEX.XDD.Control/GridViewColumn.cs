using System.Windows;

namespace DORREVEX.XDD.Control
{
    /// <summary>
    /// A column a GridView is given through ColumnsSource.
    /// </summary>
    public interface IGridViewColumn
    {
        string FieldName { get; set; }

        string Header { get; set; }

        double Width { get; set; }

        GridViewColumnType Type { get; set; }

        /// <summary>
        /// The cell DataTemplate, else the resource of TemplateKey.
        /// </summary>
        DataTemplate Template { get; set; }

        string TemplateKey { get; set; }

        bool IsDynamic { get; set; }

        bool IsDistinct { get; set; }
    }

    public class GridViewColumnBase : IGridViewColumn
    {
        public string FieldName { get; set; }

        public string Header { get; set; }

        public double Width { get; set; } = double.NaN;

        public GridViewColumnType Type { get; set; }

        public DataTemplate Template { get; set; }

        public string TemplateKey { get; set; }

        public bool IsDynamic { get; set; }

        public bool IsDistinct { get; set; }
    }

    public class GridViewColumn : GridViewColumnBase
    {
    }

    public enum GridViewColumnType
    {
        Default,
        Normal,
        Undefined,
        Text,
        String,
        Boolean,
        Checked,
        CheckBoxColumn,
        TemplateColumn
    }
}
