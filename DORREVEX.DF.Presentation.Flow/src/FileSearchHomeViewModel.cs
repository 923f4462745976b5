/*
 * Turns the page's quick-search and depth-search commands into calls to Completed, each carrying
 * fresh event args that name the chosen search behavior and the current view.
 */
using DORREVEX.Presentation.Core;
using GalaSoft.MvvmLight.Command;
using System.Windows;
using DORREVEX.Presentation.Core.Control;
using System.Wpf.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class FileSearchHomeViewModel : DFPageViewModelBase
    {
        public RelayCommand QuickSearchCommand { get; set; }
        /// <summary>
        /// Builds new args on every call, so no state carries over between searches.
        /// </summary>
        private void _DoQuickSearchCommand()
        {
            DorrevexPageEventArgs _args = new DorrevexPageEventArgs();
            // Both commands pass the view and a FileSearchBehavior to Completed, and the flow
            // chooses the next page by BehaviorType.
            _args.View = View;
            _args.BehaviorType = FileSearchBehavior.QuickSearch;
            // Completed is called only after both View and BehaviorType are set.
            this.Completed(_args);
        }
        public RelayCommand DepthSearchCommand { get; set; }
        private void _DoDepthSearchCommand()
        {
            DorrevexPageEventArgs _args = new DorrevexPageEventArgs();
            // The order of these two assignments doesn't matter, as long as both come before
            // Completed.
            _args.BehaviorType = FileSearchBehavior.DepthSearch;
            _args.View = this.View;
            this.Completed(_args);
        }
    }
}
