/*
 * A user control wrapping a DevExpress pie chart. It exposes three dependency properties so the
 * hole size, the text inside the hole and the legend text can be set or bound from outside. The
 * constructor loads the control's markup, registers a custom DevExpress theme in the process-wide
 * theme list if no theme with that full name exists yet, and applies that theme to this control.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using DORREVEX.DF.Core.Service;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Core;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// Interaction logic for InfoDistributionPieChart.xaml
    /// </summary>
    public partial class InfoDistributionPieChart : UserControl
    {
        /// <summary>
        /// Defaults to 0.0.
        /// </summary>
        public static readonly DependencyProperty HoleRadiusPercentProperty =
            DependencyProperty.Register("HoleRadiusPercent", typeof(double), typeof(InfoDistributionPieChart), new PropertyMetadata(0.0));
        public static readonly DependencyProperty HoleRadiusContentProperty =
            DependencyProperty.Register("HoleRadiusContent", typeof(string), typeof(InfoDistributionPieChart), new PropertyMetadata(string.Empty));

        /// <summary>
        /// {A} and {V} are DevExpress chart placeholders for a point's argument and value.
        /// </summary>
        public static readonly DependencyProperty LegendTextPatternProperty =
            DependencyProperty.Register("LegendTextPattern", typeof(string), typeof(InfoDistributionPieChart), new PropertyMetadata("{} {A}:  {V}"));

        public InfoDistributionPieChart()
        {
            this.InitializeComponent();

            Theme theme = new Theme("DorrevexTheme", "DevExpress.Xpf.Themes.DorrevexTheme.v14.1", "Standard Themes");
            // The assembly name is set explicitly so the theme's resources are loaded from that
            // assembly.
            theme.AssemblyName = "DevExpress.Xpf.Themes.DorrevexTheme.v14.1";

            // Theme.Themes is global, so the check by full name keeps the theme from being
            // registered again each time another chart is created.
            if (!Theme.Themes.Any(t => t.FullName.Equals("DevExpress.Xpf.Themes.DorrevexTheme.v14.1")))
            {
                Theme.RegisterTheme(theme);
            }

            // Applies the theme to this control and its children only, not to the rest of the
            // window.
            ThemeManager.SetTheme(this, theme);
        }

        public double HoleRadiusPercent
        {
            get
            {
                return (double)GetValue(HoleRadiusPercentProperty);
            }
            set
            {
                SetValue(HoleRadiusPercentProperty, value);
            }
        }

        public string HoleRadiusContent
        {
            get
            {
                return (string)GetValue(HoleRadiusContentProperty);
            }
            set
            {
                SetValue(HoleRadiusContentProperty, value);
            }
        }

        public string LegendTextPattern
        {
            get
            {
                return (string)GetValue(LegendTextPatternProperty);
            }
            set
            {
                SetValue(LegendTextPatternProperty,value);
            }
        }
    }
}
