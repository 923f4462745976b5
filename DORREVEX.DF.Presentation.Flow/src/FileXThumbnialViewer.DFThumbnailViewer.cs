using System;
using System.Linq;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// The card list of FileXThumbnialViewer: shows its items with the ItemTemplate the viewer gives
    /// and reports the picked card through CardItemSelected.
    /// </summary>
    public class DFThumbnailViewer : ListBox
    {
        public DFThumbnailViewer()
        {
            SelectionChanged += (s, e) => CardItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(null, e.RemovedItems.Cast<object>().FirstOrDefault(), SelectedItem));
        }

        public EventHandler<SelectedItemChangedEventArgs> CardItemSelected { get; set; }
    }
}
