using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class FilterViewModel
    {
        public FilterViewModel()
        {
            // Starts from a new default filter with Enter enabled.
            Filter = new FileFilterParameter();
            IsEnterButtonEnabled = true;
        }
    }
}
