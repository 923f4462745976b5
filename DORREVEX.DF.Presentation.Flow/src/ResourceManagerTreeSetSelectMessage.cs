/*
 * Message that wraps one FileX node in a plain backing field with no change notification.
 */
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    public class ResourceManagerTreeSetSelectMessage
    {
        private FileX _FileX;

        public DORREVEX.DF.Domain.FileX FileX
        {
            get { return _FileX; }
            set { _FileX = value; }
        }
    }
}
