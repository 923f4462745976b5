/*
 * A user control that fills one text box with the about text from the project resources and a
 * second text box with a configuration entry, and offers a menu item that copies the first text
 * box's selection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DORREVEX.DF.Presentation.Flow.Properties;
using RTLObject;


namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// Interaction logic for AboutUs.xaml
    /// </summary>
    public partial class AboutUs : UserControl
    {

        public AboutUs()
        {
            this.InitializeComponent();


        }
        private void tb_Loaded(object sender, RoutedEventArgs e)
        {
            // This runs on the text box's Loaded event, so the resource text is assigned each time
            // the text box loads.
            tb.Text = Properties.Resources.AboutUs;
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // TextBox.Copy puts only the current selection on the clipboard, not the whole text.
            tb.Copy();

        }
       

        /// <summary>
        /// The text box that raised the event receives the configured value stored under the key
        /// disply_version, and the cast relies on the sender being a TextBox.
        /// </summary>
        private void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).Text = SystemConfigHelper.Config["disply_version"];
        }
    }
}
