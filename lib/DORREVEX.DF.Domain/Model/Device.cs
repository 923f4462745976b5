using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace DORREVEX.DF.Domain
{
    public enum FileSystemType
    {
        UnKnown,
        NTFS,
        FAT16,
        FAT32,
        ExFAT,
        EXT2,
        EXT3,
        EXT4,
        HFS,
        HFSPlus,
        APFS,
        BitLocker
    }

    public enum PhysicalDeviceType
    {
        Phisical,
        Mirror,
        AFF
    }

    public enum RaidType
    {
        Data,
        SingleStriped,
        Raid01,
        Raid10
    }

    public enum Manufacturer
    {
        Ami,
        HP
    }

    public enum RotateMod
    {
        LeftSynchronous,
        LeftAsynchronous,
        RightSynchronous,
        RightAsynchronous
    }

    /// <summary>
    /// Each member's value is the sector size in bytes, so a cast to int gives 512 or 4096.
    /// </summary>
    public enum SectorSize
    {
        Sector512 = 512,
        Sector4096 = 4096
    }

    /// <summary>
    /// A device of the evidence: a disk, partition, image file or RAID set.
    /// </summary>
    [JsonDerivedType(typeof(Device), "Device")]
    [JsonDerivedType(typeof(Disk), "Disk")]
    [JsonDerivedType(typeof(Partition), "Partition")]
    [JsonDerivedType(typeof(Mirror), "Mirror")]
    [JsonDerivedType(typeof(Raid), "Raid")]
    public class Device : ModelBase
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public string Alias { get; set; }

        public string Discription { get; set; }

        public string DeviceType { get; set; }

        public string Icon { get; set; }

        /// <summary>
        /// Kind of evidence (Device, Partition, Layer, Array, File, Folder...).
        /// </summary>
        public FileItemType FileItemType { get; set; }

        public bool? Checked { get; set; }

        public bool IsLoad { get; set; }

        public string SerialNumber { get; set; }

        public ulong Size { get; set; }

        public ulong FreeSize { get; set; }

        public ulong TotalSectors { get; set; }

        public ulong SectorOffset { get; set; }

        public string SizeDesc
        {
            get { return FileX.GetSizeDesc((long)Size); }
        }

        public string FreeSizeDesc
        {
            get { return FileX.GetSizeDesc((long)FreeSize); }
        }

        /// <summary>
        /// Handle of the opened device (engine).
        /// </summary>
        [JsonIgnore]
        public IntPtr OpenHandle { get; set; }
    }

    /// <summary>
    /// Through the JsonDerivedType entries on Device, a Disk held in a Device-typed property or
    /// list, such as CaseBaseInformation.Devices, is written with the "Disk" discriminator and read
    /// back as a Disk. A new subclass needs its own entry to round-trip the same way.
    /// </summary>
    public class Disk : Device
    {
        public int DiskNumber { get; set; }

        /// <summary>
        /// A disk of this machine (not of the duplicator).
        /// </summary>
        public bool IsLocalDisk { get; set; }

        public List<Partition> Partitions { get; set; }
    }

    public class Partition : Device
    {
        public string NameDesc { get; set; }

        public FileSystemType FileSystem { get; set; }

        public bool IsExistOS { get; set; }

        /// <summary>
        /// Handles are only valid in the running process, so they are left out of the JSON.
        /// </summary>
        [JsonIgnore]
        public IntPtr MountHandle { get; set; }

        /// <summary>
        /// Left out of the JSON because the parent lists this partition in its Partitions, and
        /// writing the back reference would loop. After reading, Parent stays null until it is set
        /// again.
        /// </summary>
        [JsonIgnore]
        public Device Parent { get; set; }
    }

    /// <summary>
    /// An image file (DD, E01, AFF...).
    /// </summary>
    public class Mirror : Device
    {
        public string Path { get; set; }

        public List<Partition> Partitions { get; set; }
    }

    public class Raid : Device
    {
        public List<Partition> Partitions { get; set; }
    }

    public class RaidPackingSource
    {
        public Device Device { get; set; }

        public bool IsRaidMissing { get; set; }

        public ulong OffSetSec { get; set; }
    }

    public class RaidPacking
    {
        public int DeviceCount { get; set; }

        public Manufacturer Manufacturer { get; set; }

        public RotateMod RotateMod { get; set; }

        public RaidType RaidType { get; set; }

        public SectorSize SectorSize { get; set; }

        public int DelaySize { get; set; }

        public IEnumerable<RaidPackingSource> RaidPackingSources { get; set; }
    }
}
