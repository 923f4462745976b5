using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DORREVEX.Presentation.Core.Control
{
    /// <summary>
    /// Chooses the highlighted item or the checked items; follows the DataContext's properties of the same names.
    /// </summary>
    public class HighlightOrChecked : UserControl
    {
        public static readonly DependencyProperty IsHighlightSelectedProperty = DependencyProperty.Register("IsHighlightSelected", typeof(bool), typeof(HighlightOrChecked),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (s, e) =>
            {
                var control = (HighlightOrChecked)s;
                control.IsCheckedSelected = !(bool)e.NewValue;
                control.OnSelectedChanged?.Invoke(control, EventArgs.Empty);
            }));
        public static readonly DependencyProperty IsCheckedSelectedProperty = DependencyProperty.Register("IsCheckedSelected", typeof(bool), typeof(HighlightOrChecked),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (s, e) => ((HighlightOrChecked)s).IsHighlightSelected = !(bool)e.NewValue));
        public static readonly DependencyProperty IsHighlightEnabledProperty = DependencyProperty.Register("IsHighlightEnabled", typeof(bool), typeof(HighlightOrChecked),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (s, e) =>
            {
                if (!(bool)e.NewValue)
                {
                    ((HighlightOrChecked)s).IsCheckedSelected = true;
                }
            }));
        public static readonly DependencyProperty CheckedCountProperty = DependencyProperty.Register("CheckedCount", typeof(int), typeof(HighlightOrChecked),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public HighlightOrChecked()
        {
            var highlight = new RadioButton { Content = "Highlighted item", Margin = new Thickness(4) };
            highlight.SetBinding(RadioButton.IsCheckedProperty, new Binding("IsHighlightSelected") { Source = this, Mode = BindingMode.TwoWay });
            highlight.SetBinding(IsEnabledProperty, new Binding("IsHighlightEnabled") { Source = this });
            var check = new RadioButton { Margin = new Thickness(4) };
            check.SetBinding(RadioButton.IsCheckedProperty, new Binding("IsCheckedSelected") { Source = this, Mode = BindingMode.TwoWay });
            check.SetBinding(ContentProperty, new Binding("CheckedCount") { Source = this, StringFormat = "Checked items ({0})" });
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(highlight);
            panel.Children.Add(check);
            Content = panel;

            SetBinding(IsHighlightSelectedProperty, new Binding("IsHighlightSelected"));
            SetBinding(IsCheckedSelectedProperty, new Binding("IsCheckedSelected"));
            SetBinding(IsHighlightEnabledProperty, new Binding("IsHighlightEnabled"));
            SetBinding(CheckedCountProperty, new Binding("CheckedCount"));
        }

        public event EventHandler OnSelectedChanged;

        public bool IsHighlightSelected
        {
            get { return (bool)GetValue(IsHighlightSelectedProperty); }
            set { SetValue(IsHighlightSelectedProperty, value); }
        }

        public bool IsCheckedSelected
        {
            get { return (bool)GetValue(IsCheckedSelectedProperty); }
            set { SetValue(IsCheckedSelectedProperty, value); }
        }

        public bool IsHighlightEnabled
        {
            get { return (bool)GetValue(IsHighlightEnabledProperty); }
            set { SetValue(IsHighlightEnabledProperty, value); }
        }

        public int CheckedCount
        {
            get { return (int)GetValue(CheckedCountProperty); }
            set { SetValue(CheckedCountProperty, value); }
        }
    }

    /// <summary>
    /// Chooses between all files and the checked files (the DataContext's IsAllFileChecked).
    /// </summary>
    public class AllFileOrCheckedFile : UserControl
    {
        public AllFileOrCheckedFile()
        {
            var all = new RadioButton { Content = "All files", Margin = new Thickness(4) };
            all.SetBinding(RadioButton.IsCheckedProperty, new Binding("IsAllFileChecked") { Mode = BindingMode.TwoWay });
            var check = new RadioButton { Content = "Checked files", Margin = new Thickness(4) };
            check.SetBinding(RadioButton.IsCheckedProperty, new Binding("IsAllFileChecked") { Mode = BindingMode.TwoWay, Converter = new NotConverter() });
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(all);
            panel.Children.Add(check);
            Content = panel;
        }

        private class NotConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return !(value as bool? ?? false);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return !(value as bool? ?? false);
            }
        }
    }
}
