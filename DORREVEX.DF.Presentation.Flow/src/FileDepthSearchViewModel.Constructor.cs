using System.Collections.Generic;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class FileDepthSearchViewModel
    {
        public FileDepthSearchViewModel(Case @case) : base(@case)
        {
            // The search-word root goes in as the single item of the tree's list.
            ItemsSource = new List<SearchWord> { @case.GetSearchWords() };
            DeviceSource = DeviceInfo.GetCaseDevice(@case);
        }
    }
}
