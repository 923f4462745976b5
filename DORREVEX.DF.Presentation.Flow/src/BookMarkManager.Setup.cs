using System.Collections.Generic;
using GalaSoft.MvvmLight.Messaging;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class BookMarkManager
    {
        public BookMarkManager()
        {
            InitializeComponent();
            // Registered when the view is built. Refresh messages sent earlier are missed.
            Messenger.Default.Register<BookMarkManagerRefreshTreeMessage>(this, _DoBookMarkManagerRefreshTreeMessage);
            Messenger.Default.Register<BookMarkManagerRefreshGridViewMessage>(this, _DoBookMarkManagerRefreshGridViewMessage);
        }
    }

    public partial class BookMarkManagerViewModel
    {
        protected override void InitTreeViewItems()
        {
            // The tree binds to a list, so the bookmark tree root is wrapped as its single item.
            TreeViewItemsSource = new List<DFTreeNode> { Case.BookmarkTree };
        }
    }
}
