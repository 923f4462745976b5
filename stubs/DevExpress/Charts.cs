// Stand-in for the DevExpress WPF suite: its chart, a diagram whose pie series draws one wedge per data item, with a legend.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DevExpress.Xpf.Charts
{
    /// <summary>
    /// Shows its Diagram.
    /// </summary>
    public class ChartControl : ContentControl
    {
        public object Diagram
        {
            get { return Content; }
            set { Content = value; }
        }

        /// <summary>
        /// This stub never reads Legend, and PieSeries2D draws its own legend whenever
        /// LegendTextPattern is set. DevExpress shows a legend only through this property.
        /// </summary>
        public Legend Legend { get; set; }
    }

    public class Legend : Control
    {
    }

    /// <summary>
    /// Shows its series on top of each other.
    /// </summary>
    public class SimpleDiagram2D : ItemsControl
    {
        public SimpleDiagram2D()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(System.Windows.Controls.Grid)));
        }

        public ItemCollection Series
        {
            get { return Items; }
        }
    }

    /// <summary>
    /// A wedge and a LegendTextPattern line ({A} argument, {V} value) per item of DataSource.
    /// </summary>
    public class PieSeries2D : Control
    {
        private static readonly Brush[] palette =
        {
            Brushes.SteelBlue, Brushes.Orange, Brushes.SeaGreen, Brushes.IndianRed,
            Brushes.MediumPurple, Brushes.Goldenrod, Brushes.CadetBlue, Brushes.Gray
        };

        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            "DataSource", typeof(object), typeof(PieSeries2D), new PropertyMetadata(null, OnDataSourceChanged));

        public static readonly DependencyProperty ArgumentDataMemberProperty = DependencyProperty.Register(
            "ArgumentDataMember", typeof(string), typeof(PieSeries2D), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty ValueDataMemberProperty = DependencyProperty.Register(
            "ValueDataMember", typeof(string), typeof(PieSeries2D), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty HoleRadiusPercentProperty = DependencyProperty.Register(
            "HoleRadiusPercent", typeof(double), typeof(PieSeries2D), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty LegendTextPatternProperty = DependencyProperty.Register(
            "LegendTextPattern", typeof(string), typeof(PieSeries2D), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public object DataSource
        {
            get { return GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        public string ArgumentDataMember
        {
            get { return (string)GetValue(ArgumentDataMemberProperty); }
            set { SetValue(ArgumentDataMemberProperty, value); }
        }

        public string ValueDataMember
        {
            get { return (string)GetValue(ValueDataMemberProperty); }
            set { SetValue(ValueDataMemberProperty, value); }
        }

        public double HoleRadiusPercent
        {
            get { return (double)GetValue(HoleRadiusPercentProperty); }
            set { SetValue(HoleRadiusPercentProperty, value); }
        }

        public string LegendTextPattern
        {
            get { return (string)GetValue(LegendTextPatternProperty); }
            set { SetValue(LegendTextPatternProperty, value); }
        }

        private static void OnDataSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var series = (PieSeries2D)d;
            if (e.OldValue is INotifyCollectionChanged oldItems)
            {
                oldItems.CollectionChanged -= series.OnItemsChanged;
            }
            if (e.NewValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += series.OnItemsChanged;
            }
            series.InvalidateVisual();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            InvalidateVisual();
        }

        private static object Member(object item, string name)
        {
            return name == null ? item : item.GetType().GetProperty(name)?.GetValue(item);
        }

        protected override void OnRender(DrawingContext dc)
        {
            var items = (DataSource as IEnumerable)?.Cast<object>().ToList();
            if (items == null || items.Count == 0)
            {
                return;
            }
            var values = items.Select(i => Math.Max(0, Convert.ToDouble(Member(i, ValueDataMember)))).ToList();
            double total = values.Sum();

            var legend = new List<FormattedText>();
            double legendWidth = 0;
            if (LegendTextPattern != null)
            {
                string pattern = LegendTextPattern.StartsWith("{}") ? LegendTextPattern.Substring(2) : LegendTextPattern;
                var typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
                double pixelsPerDip = VisualTreeHelper.GetDpi(this).PixelsPerDip;
                for (int k = 0; k < items.Count; k++)
                {
                    string text = pattern.Replace("{A}", Convert.ToString(Member(items[k], ArgumentDataMember)))
                        .Replace("{V}", values[k].ToString(CultureInfo.CurrentCulture));
                    var line = new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, FontSize, Foreground, pixelsPerDip);
                    legend.Add(line);
                    legendWidth = Math.Max(legendWidth, line.Width + 18);
                }
            }

            var center = new Point(ActualWidth / 2, ActualHeight / 2);
            double radius = Math.Max(0, Math.Min(ActualWidth / 2 - legendWidth, ActualHeight / 2));
            double start = -90;
            for (int k = 0; k < items.Count; k++)
            {
                Brush brush = palette[k % palette.Length];
                if (total > 0 && values[k] > 0 && radius > 0)
                {
                    double sweep = Math.Min(values[k] / total * 360, 359.99);
                    dc.DrawGeometry(brush, null, Wedge(center, radius, radius * HoleRadiusPercent / 100, start, sweep));
                    start += sweep;
                }
                if (k < legend.Count)
                {
                    double y = k * (legend[k].Height + 4);
                    dc.DrawRectangle(brush, null, new Rect(ActualWidth - legendWidth, y + 3, 10, 10));
                    dc.DrawText(legend[k], new Point(ActualWidth - legendWidth + 14, y));
                }
            }
        }

        private static Geometry Wedge(Point center, double outer, double inner, double start, double sweep)
        {
            Point At(double radius, double angle)
            {
                double radians = angle * Math.PI / 180;
                return new Point(center.X + radius * Math.Cos(radians), center.Y + radius * Math.Sin(radians));
            }

            bool large = sweep > 180;
            var figure = new PathFigure { StartPoint = At(inner, start), IsClosed = true };
            figure.Segments.Add(new LineSegment(At(outer, start), true));
            figure.Segments.Add(new ArcSegment(At(outer, start + sweep), new Size(outer, outer), 0, large, SweepDirection.Clockwise, true));
            figure.Segments.Add(new LineSegment(At(inner, start + sweep), true));
            if (inner > 0)
            {
                figure.Segments.Add(new ArcSegment(At(inner, start), new Size(inner, inner), 0, large, SweepDirection.Counterclockwise, true));
            }
            return new PathGeometry(new[] { figure });
        }
    }
}
