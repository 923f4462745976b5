using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DORREVEX.XDD.Control
{
    public class DorrevexIconButton : Button
    {
    }

    /// <summary>
    /// A text box that takes digits only.
    /// </summary>
    public class DorrevexNumberTextBox : TextBox
    {
        public DorrevexNumberTextBox()
        {
            DataObject.AddPastingHandler(this, (s, e) =>
            {
                if (!(e.DataObject.GetData(typeof(string)) is string text) || !text.All(char.IsDigit))
                {
                    e.CancelCommand();
                }
            });
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            e.Handled = !e.Text.All(char.IsDigit);
            base.OnPreviewTextInput(e);
        }
    }
}
