using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class FileSearch
    {
        public FileSearch()
        {
            InitializeComponent();
        }
    }

    public partial class FileSearchManager
    {
        public FileSearchManager()
        {
            InitializeComponent();
            // Receives resource tree refresh messages only from the moment it is built.
            Messenger.Default.Register<ResourceManagerRefreshTreeMessage>(this, _DoResourceManagerRefreshTreeMessage);
        }
    }

    public partial class FileSearchHomeViewModel
    {
        public FileSearchHomeViewModel()
        {
            // Both search commands are wired here. This view model takes no case.
            QuickSearchCommand = new RelayCommand(_DoQuickSearchCommand);
            DepthSearchCommand = new RelayCommand(_DoDepthSearchCommand);
        }
    }
}
