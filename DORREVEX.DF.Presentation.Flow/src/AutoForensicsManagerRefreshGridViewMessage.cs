/*
 * Carries IsClearAllData, a flag that stays false unless the sender sets it.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class AutoForensicsManagerRefreshGridViewMessage
    {
        public bool IsClearAllData { get; set; } //默认为false
    }
}
