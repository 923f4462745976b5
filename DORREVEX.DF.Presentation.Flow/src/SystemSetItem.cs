/*
 * A bindable item that holds an icon string, a label, a SystemSetItemType and a nested view model.
 * Each setter stores the value and then raises a change notification under the property's own
 * name, so bound views update.
 */
using System;
using DORREVEX.XDD.Control;
using System.Windows.Controls;

namespace DORREVEX.DF.Presentation.Flow
{
    public class SystemSetItem : DORREVEX.XDD.Control.ViewModelBase
    {
        private string _Icon;
        public String Icon
        {
            get { return _Icon; }
            // The notification fires on every assignment, even when the new value equals the old
            // one.
            set { _Icon = value; this.OnPropertyChanged("Icon"); }
        }
        private string _Label;
        public String Label
        {
            get { return _Label; }
            set { _Label = value; this.OnPropertyChanged("Label"); }
        }
        private SystemSetItemType _SetType;
        public SystemSetItemType SetType
        {
            get { return _SetType; }
            set { _SetType = value; this.OnPropertyChanged("SetType"); }
        }
        private ViewModelBase _ViewModel;
        public ViewModelBase ViewModel
        {
            get { return _ViewModel; }
            set { _ViewModel = value; this.OnPropertyChanged("ViewModel"); }
        }
    }
}
