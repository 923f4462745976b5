using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.XDD.Control;

namespace DORREVEX.Presentation.Core
{
    public static class DFGridViewHelper
    {
        /// <summary>
        /// A column per property with a DisplayAttribute, in ColumnIndex order, less ignoreFields.
        /// </summary>
        public static List<IGridViewColumn> GetColumns(Type type, IEnumerable<string> ignoreFields = null)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Select(p => new { Property = p, Display = p.GetCustomAttribute<DisplayAttribute>(true) })
                .Where(c => c.Display != null && (ignoreFields == null || !ignoreFields.Contains(c.Property.Name)))
                .OrderBy(c => c.Display.ColumnIndex)
                .Select(c => (IGridViewColumn)new GridViewColumn
                {
                    FieldName = c.Property.Name,
                    Header = Language.Get(c.Display.Text ?? c.Property.Name),
                    Width = c.Display.Width > 0 ? c.Display.Width : double.NaN,
                    Type = GetColumnType(c.Property.PropertyType)
                })
                .ToList();
        }

        private static GridViewColumnType GetColumnType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(bool))
            {
                return GridViewColumnType.Boolean;
            }
            return type == typeof(string) ? GridViewColumnType.String : GridViewColumnType.Default;
        }
    }
}
