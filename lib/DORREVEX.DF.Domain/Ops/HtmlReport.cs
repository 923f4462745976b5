using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.Json.Serialization;
using DORREVEX.DF.FoundationService.Localization;

namespace DORREVEX.DF.Domain
{
    /// <summary>
    /// Plain HTML pages and tables for the case's reports.
    /// </summary>
    internal static class HtmlReport
    {
        /// <summary>
        /// The title is encoded. The body is inserted as it is, so it must already be HTML, such as
        /// the output of Table.
        /// </summary>
        public static string Page(string title, string body)
        {
            return "<html><head><meta charset=\"utf-8\"/><title>" + Encode(title) + "</title><style>table.gridtable{border-collapse:collapse;margin-bottom:12px}"
                + "table.gridtable th,table.gridtable td{border:1px solid #999;padding:4px}</style></head><body><h2>" + Encode(title) + "</h2>" + body + "</body></html>";
        }

        /// <summary>
        /// Every header and cell is HTML-encoded, so raw text is safe to pass in.
        /// </summary>
        public static string Table(IEnumerable<string> headers, IEnumerable<IEnumerable<object>> rows)
        {
            var sb = new StringBuilder("<table class=\"gridtable\"><tr>");
            sb.Append(string.Concat(headers.Select(h => "<th>" + Encode(h) + "</th>"))).Append("</tr>");
            foreach (var row in rows)
            {
                sb.Append(Row(row));
            }
            return sb.Append("</table>").ToString();
        }

        public static string Row(IEnumerable<object> values)
        {
            return "<tr>" + string.Concat(values.Select(v => "<td>" + Encode(Text(v)) + "</td>")) + "</tr>";
        }

        /// <summary>
        /// The leaves that pass take: one table per parent (with its path), or per item type.
        /// </summary>
        public static string Tree(IEnumerable<DFTreeNode> roots, Func<DFTreeNode, bool> take, bool keepStructure = true)
        {
            var sb = new StringBuilder();
            // With keepStructure false, every root's leaves are flattened and Distinct drops a
            // node reached twice. Section then gets a null path, so the result is one table per
            // item type with no headings.
            if (keepStructure)
            {
                Section(sb, null, roots, take);
            }
            else
            {
                Section(sb, null, roots.SelectMany(r => r.GetNodes(IsLeaf, true)).Distinct(), take);
            }
            return sb.ToString();
        }

        private static bool IsLeaf(DFTreeNode node)
        {
            // A folder never counts as a leaf, even when empty. It is recursed into but writes
            // nothing, because headings are only written with a table.
            return node.NodeType != DFTreeNodeType.Folder && (node.Nodes == null || node.Nodes.Count == 0);
        }

        private static void Section(StringBuilder sb, string path, IEnumerable<DFTreeNode> nodes, Func<DFTreeNode, bool> take)
        {
            var list = nodes.ToList();
            // Leaves are grouped by runtime type because each type has its own columns. The path
            // heading is repeated for each type under the same parent.
            foreach (var group in list.Where(n => IsLeaf(n) && take(n)).GroupBy(n => n.GetType()))
            {
                if (path != null)
                {
                    sb.Append("<h3>").Append(Encode(path)).Append("</h3>");
                }
                var columns = Columns(group.Key);
                // The first column is always Name, from NodeText. The other headers are the
                // Display text or the property name, passed through Language.Get.
                sb.Append(Table(new[] { "Name" }.Concat(columns.Select(c => Language.Get(c.GetCustomAttribute<DisplayAttribute>()?.Text ?? c.Name))),
                    group.Select(n => new object[] { n.NodeText }.Concat(columns.Select(c => c.GetValue(n))))));
            }
            foreach (var node in list.Where(n => !IsLeaf(n)))
            {
                // Paths build up as "A / B / C". Leaves directly among the roots get no heading,
                // since their path is null.
                Section(sb, path == null ? node.NodeText : path + " / " + node.NodeText, node.Nodes, take);
            }
        }

        /// <summary>
        /// The properties shown for an item type: those marked [Display], else the plain ones its own classes add.
        /// </summary>
        private static List<PropertyInfo> Columns(Type type)
        {
            // Indexers are dropped because GetValue would need index arguments. NodeText is
            // dropped because it is already the Name column.
            var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0 && p.Name != "NodeText").ToList();
            var shown = properties.Where(p => p.GetCustomAttribute<DisplayAttribute>() != null).OrderBy(p => p.GetCustomAttribute<DisplayAttribute>().ColumnIndex).ToList();
            // Fallback columns are only properties declared by subclasses of DFTreeNode, so
            // DFTreeNode's own members are left out. JsonIgnore properties are also excluded.
            // Nullable types are unwrapped, so int? is shown.
            return shown.Count > 0 ? shown : properties.Where(p => p.DeclaringType.IsSubclassOf(typeof(DFTreeNode))
                && p.GetCustomAttribute<JsonIgnoreAttribute>() == null && IsPlain(Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType)).ToList();
        }

        private static bool IsPlain(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime) || type == typeof(decimal);
        }

        private static string Text(object value)
        {
            // A boxed non-null DateTime? arrives as DateTime and gets the same fixed format. Null
            // becomes an empty cell.
            return value is DateTime time ? time.ToString("yyyy-MM-dd HH:mm:ss") : value?.ToString() ?? string.Empty;
        }

        private static string Encode(string text)
        {
            return WebUtility.HtmlEncode(text ?? string.Empty);
        }
    }
}
