/*
 * Declares the keyword editor view, whose constructor only loads its XAML, and
 * KeyWordEncodingInfo, a checkable encoding name for the editor's encoding lists.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// Interaction logic for KeyWordEditer.xaml
    /// </summary>
    public partial class KeyWordEditer : UserControl
    {
        public KeyWordEditer()
        {
            InitializeComponent();
        }
    }

    public class KeyWordEncodingInfo:DORREVEX.XDD.Control.ViewModelBase
    {
        private bool _IsChecked;

        public bool IsChecked
        {
            get { return _IsChecked; }
            // Each setter raises OnPropertyChanged with its property name, even when the value is
            // unchanged, so bound checkboxes and labels refresh.
            set { _IsChecked = value;
            OnPropertyChanged("IsChecked");
            }
        }

        private String _Encoding;

        public String Encoding
        {
            get { return _Encoding; }
            set { _Encoding = value;
                OnPropertyChanged("Encoding");
            }
        }
    }
}
