using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// The interaction logic for WelcomeView.xaml
    /// </summary>
    public partial class WelcomeView : UserControl
    {
        /// <summary>
        /// Welcome screen shown at start; it has no logic of its own.
        /// </summary>
        public WelcomeView()
        {
            InitializeComponent();
        }
    }
}
