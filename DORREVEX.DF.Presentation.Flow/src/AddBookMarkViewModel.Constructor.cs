using System.Collections.Generic;
using GalaSoft.MvvmLight.Command;
using DORREVEX.DF.Domain;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class AddBookMarkViewModel
    {
        /// <summary>
        /// Builds the bookmark picker for the given view and case. Each command is wired to its
        /// handler here.
        /// </summary>
        public AddBookMarkViewModel(AddBookMark view, Case @case) : base(@case)
        {
            View = view;
            // The tree binds to a list, so the case's bookmark tree root goes in as its single
            // item.
            ItemsSource = new List<DFTreeNode> { @case.BookmarkTree };
            EnterCommand = new RelayCommand(_DoEnterCommand);
            CancelCommand = new RelayCommand(_DoCancelCommand);
            EncodingSelectionChangedCommand = new RelayCommand<string>(_DoEncodingSelectionChangedCommand);
        }
    }

    internal static class AddBookMarkTreeExtensions
    {
        /// <summary>
        /// Opens the folder tree down to its last folders.
        /// </summary>
        public static void GenerateFinalFolder(this TreeView tree)
        {
            tree.ExpandAll();
        }
    }
}
