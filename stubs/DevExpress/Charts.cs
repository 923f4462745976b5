// Stand-in for the DevExpress WPF suite: its chart, a diagram that shows its series.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Charts
{
    /// <summary>Shows its Diagram.</summary>
    public class ChartControl : ContentControl
    {
        public object Diagram
        {
            get { return Content; }
            set { Content = value; }
        }

        public Legend Legend { get; set; }
    }

    public class Legend : Control
    {
    }

    public class SimpleDiagram2D : ItemsControl
    {
        public ItemCollection Series
        {
            get { return Items; }
        }
    }

    public class PieSeries2D : Control
    {
        public static readonly DependencyProperty HoleRadiusPercentProperty =
            DependencyProperty.Register("HoleRadiusPercent", typeof(double), typeof(PieSeries2D), new PropertyMetadata(0.0));

        public static readonly DependencyProperty LegendTextPatternProperty =
            DependencyProperty.Register("LegendTextPattern", typeof(string), typeof(PieSeries2D), new PropertyMetadata(null));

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
    }
}
