using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class KeyWordEditerViewModel
    {
        /// <summary>
        /// Each encoding list below gets one entry per name, in this order.
        /// </summary>
        private static readonly string[] EncodingNames = { "gb2312", "utf-8", "unicode", "utf-16BE", "big5", "utf-7" };

        private string _KeyWord;
        private string _Remark;
        private bool _IsIngnoreCase;
        private bool _IsSimplifiedChineseChecked;
        private bool _IsRegexChecked;
        /// <summary>
        /// Separate instances, so ticking an encoding in one list leaves the other unchanged.
        /// </summary>
        private List<KeyWordEncodingInfo> _SimplifiedChineseEncodings = NewEncodings();
        private List<KeyWordEncodingInfo> _RegexEncodings = NewEncodings();
        private IEnumerable _RegexItemsSource;
        private IEnumerable _EncodingItemsSource;

        public KeyWordEditerViewModel(Case @case) : base(@case)
        {
            EnterCommand = new RelayCommand(_DoEnterCommand);
            CancelCommand = new RelayCommand(_DoCancelCommand);
        }

        private static List<KeyWordEncodingInfo> NewEncodings()
        {
            return EncodingNames.Select(n => new KeyWordEncodingInfo { Encoding = n }).ToList();
        }
    }

    public partial class KeyWordManagerViewModel
    {
        private IEnumerable _TreeViewItemsSource;
        private IEnumerable _GridViewItemsSource;
        private IEnumerable _GridViewColumnSource;

        public KeyWordManagerViewModel(Case @case) : base(@case)
        {
            // The search-word root goes in as the tree's single item.
            TreeViewItemsSource = new List<SearchWord> { @case.GetSearchWords() };
        }
    }

	public partial class KeyWordManager
	{
		public KeyWordManager()
		{
			// Loads the XAML layout. Named elements are null until this runs.
			InitializeComponent();
		}
	}
}
