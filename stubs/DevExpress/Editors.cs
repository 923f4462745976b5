// Stand-in for the DevExpress WPF suite: its text, date and spin editors, as plain WPF text boxes.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// A text box whose EditValue (two-way by default) follows its text.
    /// </summary>
    public class TextEdit : TextBox
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(
            "EditValue", typeof(object), typeof(TextEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnEditValueChanged));

        private bool syncing;

        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        protected virtual object Parse(string text)
        {
            return text;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (syncing)
            {
                return;
            }
            syncing = true;
            SetCurrentValue(EditValueProperty, Parse(Text));
            syncing = false;
        }

        private static void OnEditValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var edit = (TextEdit)d;
            if (edit.syncing)
            {
                return;
            }
            edit.syncing = true;
            edit.SetCurrentValue(TextProperty, e.NewValue == null ? string.Empty : e.NewValue.ToString());
            edit.syncing = false;
        }
    }

    /// <summary>
    /// Edits a date as text; EditValue is the DateTime read from it, or null.
    /// </summary>
    public class DateEdit : TextEdit
    {
        public System.DateTime DateTime
        {
            get { return EditValue is System.DateTime value ? value : System.DateTime.MinValue; }
        }

        protected override object Parse(string text)
        {
            return System.DateTime.TryParse(text, out System.DateTime value) ? value : null;
        }
    }

    /// <summary>
    /// Edits a number as text; the Up and Down keys step it by one.
    /// </summary>
    public class SpinEdit : TextEdit
    {
        protected override object Parse(string text)
        {
            return decimal.TryParse(text, out decimal value) ? value : null;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (!IsReadOnly && (e.Key == Key.Up || e.Key == Key.Down))
            {
                SetCurrentValue(EditValueProperty, (EditValue is decimal value ? value : 0m) + (e.Key == Key.Up ? 1 : -1));
                e.Handled = true;
            }
        }
    }
}
