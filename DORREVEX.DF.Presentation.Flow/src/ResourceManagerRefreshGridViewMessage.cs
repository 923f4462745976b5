/*
 * MvvmLight message whose only payload is the SelectedValue object.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DORREVEX.DF.Presentation.Flow
{
    public class ResourceManagerRefreshGridViewMessage : MessageBase
    {
        /// <summary>
        /// 选择的项
        /// </summary>
        public object SelectedValue { get; set; }
    }
}
