/*
 * Exposes the bindable sources for a keyword manager screen: the tree items, the grid rows and the
 * grid columns. Each setter replaces the stored collection and raises a change notification under
 * its property name, so bound controls reload when a new collection is assigned through the
 * property.
 */
using System.Collections.Generic;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;
using System.Collections;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class KeyWordManagerViewModel : DFPageViewModelBase
    {
        public IEnumerable TreeViewItemsSource
        {
            get { return _TreeViewItemsSource; }
            set { _TreeViewItemsSource = value; 
            OnPropertyChanged("TreeViewItemsSource");
            }
        }

        public IEnumerable GridViewItemsSource
        {
            get { return _GridViewItemsSource; }
            set
            {
                _GridViewItemsSource = value;
                OnPropertyChanged("GridViewItemsSource");
            }
        }

        public IEnumerable GridViewColumnSource
        {
            get 
            {
                return _GridViewColumnSource;
            }
            set
            {
                _GridViewColumnSource = value;
                OnPropertyChanged("GridViewColumnSource");
            }
        }
    }
}
