// Stands in for the product's edition/licence check: no licence can be verified here, so it never passes.
namespace DORREVEX.DF.Utility
{
    public static class ResourceHelper
    {
        /// <summary>
        /// True when the installed edition allows the feature; never here.
        /// </summary>
        public static bool CheckVersion()
        {
            return false;
        }
    }
}
