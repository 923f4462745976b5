// Stands in for the native BitLocker library: no volume is loaded and no key is ever accepted.
using System;

namespace DORREVEX.DF.Domain
{
    public static class BitLockerDllCore
    {
        /// <summary>
        /// Status of a check that could not be made (neither ok nor a wrong key).
        /// </summary>
        public const int NotAvailable = -1;

        public static IntPtr LoadBitLockerPartition(IntPtr diskHandle, ulong sectorOffset, ulong totalSectors, byte deviceType, uint flags)
        {
            return IntPtr.Zero;
        }

        public static int KeyToVerify(IntPtr partitionHandle, string key, uint keyType)
        {
            return NotAvailable;
        }
    }
}
