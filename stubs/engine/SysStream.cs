// SysStream stands in for the device reader that streams a file out of a disk or image: it reads the FileX's FullPath.
using System.IO;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.DeviceService
{
    public class SysStream : FileStream
    {
        public SysStream(FileX file)
            : base(file.FullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)
        {
        }
    }
}
