/*
 * Carries a changed object value as an MVVM Light message; ChangedValue reads and writes the field
 * tx, which starts as null.
 */
namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// GridView 数据来源发生改变的消息通知
    /// </summary>
    public class GridViewItemSourceChangeMessage : GalaSoft.MvvmLight.Messaging.MessageBase
    {
        object tx = null;
        /// <summary>
        /// 改变过后的值
        /// </summary>
        public object ChangedValue
        {
            get { return tx; }
            set { tx = value; }
        }
    }
}
