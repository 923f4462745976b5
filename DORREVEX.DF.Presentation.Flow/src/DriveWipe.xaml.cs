/*
 * Limits the editable text box inside comWipefill to a single keyboard-typed character, with no
 * Ctrl+V paste, no context menu and no input method.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.Domain;


namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// DriveWipe.xaml 的交互逻辑
    /// </summary>
    public partial class DriveWipe : UserControl, IView
    {
        public Case Case { get; set; }

        private void comWipefill_Loaded(object sender, RoutedEventArgs e)
        {
            // The text box exists only after the template is applied, so the lookup waits for
            // Loaded, and the template must contain PART_EditableTextBox.
            TextBox tb = comWipefill.Template.FindName("PART_EditableTextBox", comWipefill) as TextBox;
            tb.PreviewKeyDown += new KeyEventHandler(tb_PreviewKeyDown);
            // Removing the menu also removes its Paste item.
            tb.ContextMenu = null;
            tb.SetValue(InputMethod.IsInputMethodEnabledProperty, false);
            tb.MaxLength = 1;
        }
        void tb_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+V is swallowed during preview, so it never reaches the box, and every other key
            // passes through.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                if (e.Key == Key.V)
                {
                    e.Handled = true;
                }
            }
        }
    }
}
