using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DORREVEX.DF.Domain;

namespace DORREVEX.XDD.Control
{
    /// <summary>
    /// The files whose creation, last write or last access time falls on one day.
    /// </summary>
    public class FileXTimelineItem
    {
        public enum TimeKind
        {
            Creation,
            LastWrite,
            LastAccess
        }

        public DateTime Date { get; set; }

        public TimeKind Kind { get; set; }

        public List<FileX> Files { get; set; }
    }

    /// <summary>
    /// The timeline items of the given files, by day and kind of time, oldest first.
    /// </summary>
    public class FileXTimelineItemCollection : List<FileXTimelineItem>
    {
        public FileXTimelineItemCollection(IEnumerable<FileX> files)
        {
            AddRange(files
                .SelectMany(f => new[]
                {
                    (Kind: FileXTimelineItem.TimeKind.Creation, Time: f.CreationDate, File: f),
                    (Kind: FileXTimelineItem.TimeKind.LastWrite, Time: f.LastWriteDate, File: f),
                    (Kind: FileXTimelineItem.TimeKind.LastAccess, Time: f.LastAccessDate, File: f)
                })
                .Where(t => t.Time.HasValue)
                .GroupBy(t => (t.Kind, t.Time.Value.Date))
                .OrderBy(g => g.Key.Date).ThenBy(g => g.Key.Kind)
                .Select(g => new FileXTimelineItem { Date = g.Key.Date, Kind = g.Key.Kind, Files = g.Select(t => t.File).ToList() }));
        }
    }

    /// <summary>
    /// Years, months and days; each day has a file-count button per kind of time that hands its files to OnTimelineItemClick.
    /// </summary>
    public class FileXTimelineControl : UserControl
    {
        private static readonly Brush[] KindBrushes = { Brushes.Firebrick, Brushes.DarkOrange, Brushes.SlateBlue };

        private readonly System.Windows.Controls.TreeView _Tree = new System.Windows.Controls.TreeView { Background = Brushes.Transparent };

        private IEnumerable<FileXTimelineItem> _DataSource;

        public FileXTimelineControl()
        {
            Content = _Tree;
        }

        public Action<IEnumerable<IFileX>> OnTimelineItemClick { get; set; }

        public IEnumerable<FileXTimelineItem> DataSource
        {
            get { return _DataSource; }
            set
            {
                _DataSource = value;
                _Tree.Items.Clear();
                foreach (var year in (value ?? Enumerable.Empty<FileXTimelineItem>()).GroupBy(i => i.Date.Year))
                {
                    var yearItem = new TreeViewItem { Header = year.Key.ToString(CultureInfo.InvariantCulture) };
                    foreach (var month in year.GroupBy(i => i.Date.Month))
                    {
                        var monthItem = new TreeViewItem { Header = month.First().Date.ToString("yyyy-MM", CultureInfo.InvariantCulture) };
                        foreach (var day in month.GroupBy(i => i.Date))
                        {
                            monthItem.Items.Add(new TreeViewItem { Header = CreateDay(day.Key, day) });
                        }
                        yearItem.Items.Add(monthItem);
                    }
                    _Tree.Items.Add(yearItem);
                }
            }
        }

        /// <summary>
        /// Expands or collapses all years and months.
        /// </summary>
        public void ExpandAll(bool isExpanded)
        {
            foreach (var year in _Tree.Items.OfType<TreeViewItem>())
            {
                year.IsExpanded = isExpanded;
                foreach (var month in year.Items.OfType<TreeViewItem>())
                {
                    month.IsExpanded = isExpanded;
                }
            }
        }

        private UIElement CreateDay(DateTime date, IEnumerable<FileXTimelineItem> items)
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(new TextBlock { Text = date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), Width = 80, VerticalAlignment = VerticalAlignment.Center });
            foreach (var item in items)
            {
                var button = new Button { Content = item.Files.Count, MinWidth = 40, Margin = new Thickness(2, 1, 2, 1), Foreground = Brushes.White, Background = KindBrushes[(int)item.Kind] };
                button.Click += (s, e) => OnTimelineItemClick?.Invoke(item.Files);
                panel.Children.Add(button);
            }
            return panel;
        }
    }
}
