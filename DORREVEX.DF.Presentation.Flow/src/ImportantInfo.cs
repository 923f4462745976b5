/*
 * Holds one display row, an icon path plus a text line, and raises a change notification under the
 * property's own name each time either value is set, so bound views pick up the new value.
 */
using GalaSoft.MvvmLight;

namespace DORREVEX.DF.Presentation.Flow
{
    public class ImportantInfo : ViewModelBase
    {
        #region private member
        private string _content;
        private string _icon;
        #endregion

        #region Public member
        public string Icon
        {
            get
            {
                return _icon;
            }
            set
            {
                _icon = value;
                RaisePropertyChanged("Icon");
            }
        }

        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                _content = value;
                RaisePropertyChanged("Content");
            }
        }
        #endregion
    }
}
