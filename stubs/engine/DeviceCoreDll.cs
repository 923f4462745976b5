// Stands in for the native device library that opens disks and images (raw, E01, AFF): opens nothing, gives the zero handle.
using System;

namespace DORREVEX.DF.Domain
{
    public static class DeviceCoreDll
    {
        public static IntPtr OpenDevice(int diskNumber)
        {
            return IntPtr.Zero;
        }

        public static IntPtr OpenFile(string path)
        {
            return IntPtr.Zero;
        }

        public static IntPtr OpenMirror(string path)
        {
            return IntPtr.Zero;
        }

        public static IntPtr OpenAFF(string path)
        {
            return IntPtr.Zero;
        }
    }
}
