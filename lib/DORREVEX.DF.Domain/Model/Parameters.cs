using System;
using System.Collections.Generic;

namespace DORREVEX.DF.Domain
{
    public enum MirrorFlag
    {
        Normal,
        FirstRun,
        Cotinue,
        MirrorAgain,
        ImageFile,
        DeviceDisk,
        TWO
    }

    public enum ForensicsType
    {
        NONE,
        Normal,
        Fixed,
        Revovable,
        ShortCut,
        MerchanPrint
    }

    public enum EnumOSType
    {
        Windows,
        Linux,
        Mac
    }

    /// <summary>
    /// Options of an analysis over the evidence's files.
    /// </summary>
    public class FileAnalysis
    {
        public IAsynNotify Asyn { get; set; }

        /// <summary>
        /// Only the ticked files, else all files.
        /// </summary>
        public bool OnlyTheSelected { get; set; }
    }

    public class FileClassification : FileAnalysis
    {
        /// <summary>
        /// In fast mode, classification goes by extension alone and no file data is read.
        /// </summary>
        public bool FastModeEnable { get; set; }
    }

    public class ImageDeepAnalysisArgs : FileAnalysis
    {
    }

    public class VideoTimeAnalysisArgs : FileAnalysis
    {
    }

    /// <summary>
    /// A file-name search.
    /// </summary>
    public class FileQuery : FileAnalysis
    {
        public string[] Keywords { get; set; }

        public bool ExactMatch { get; set; }

        public bool SynonymEnable { get; set; }
    }

    /// <summary>
    /// A keyword search in the files' content.
    /// </summary>
    public class SearchParameter : FileAnalysis
    {
        public IEnumerable<SearchWord> SearchWords { get; set; }

        public bool IsFindCompress { get; set; }

        public bool IsFindFreeSpace { get; set; }

        public bool IsFilterCreateTime { get; set; }

        public DateTime StartCreateTime { get; set; }

        public DateTime EndCratetime { get; set; }

        public bool IsFilterModifyTime { get; set; }

        public DateTime StartModifyTime { get; set; }

        public DateTime EndModifyTime { get; set; }

        public bool IsFilterAccessTime { get; set; }

        public DateTime StartAccessTime { get; set; }

        public DateTime EndAccessTime { get; set; }

        public bool OnlyExtends { get; set; }

        public string OnlyExtendArray { get; set; }

        public bool NotExtends { get; set; }

        public string NotExtendArray { get; set; }
    }

    /// <summary>
    /// A sector range of a device to search.
    /// </summary>
    public class DiskParams
    {
        public Device Device { get; set; }

        public ulong Begin_Sec { get; set; }

        public ulong End_Sec { get; set; }
    }

    /// <summary>
    /// A keyword search over device sectors.
    /// </summary>
    public class DeepSearchParameter
    {
        public IAsynNotify Asyn { get; set; }

        public IEnumerable<SearchWord> SearchWords { get; set; }

        public List<DiskParams> DiskSearchParams { get; set; }
    }

    public class FileFilterParameter
    {
        /// <summary>
        /// FilesFilter splits FileName at ';', trimming each term and dropping empty ones. A term
        /// holding * or ? must match the whole name as a case-insensitive wildcard; any other term
        /// is a case-insensitive substring. A file passes if any term matches, and a null or blank
        /// FileName lets every file pass.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Each bound pair is only read while its Is flag is set, so leaving the flag off ignores
        /// whatever bounds are stored.
        /// </summary>
        public bool IsFileSize { get; set; }

        public long? FileSizeMin { get; set; }

        public long? FileSizeMax { get; set; }

        public bool IsCreationDate { get; set; }

        public DateTime? CreationDateStart { get; set; }

        public DateTime? CreationDateEnd { get; set; }

        public bool IsLastWriteDate { get; set; }

        public DateTime? LastWriteDateStart { get; set; }

        public DateTime? LastWriteDateEnd { get; set; }

        public bool IsLastAccessDate { get; set; }

        public DateTime? LastAccessDateStart { get; set; }

        public DateTime? LastAccessDateEnd { get; set; }
    }

    /// <summary>
    /// Carries no options: the timeline always covers all files, not only the ticked ones.
    /// </summary>
    public class TimeLineArgs
    {
    }

    public class FindLostPartitionPara
    {
        public Disk SourceDisk { get; set; }

        public ulong StartSecetor { get; set; }

        public uint IntervalSector { get; set; }
    }

    /// <summary>
    /// Case details written into an E01 image.
    /// </summary>
    public class PEWF_CASE_INFO
    {
        public byte[] case_num;
        public byte[] evdience_num;
        public byte[] examiner_name;
        public byte[] description;
    }

    /// <summary>
    /// What to image, where and how.
    /// </summary>
    public class DDMirrorParas
    {
        public IEnumerable<Disk> diskInfo;
        public Partition destPartion;
        public string mirrorPath;
        public MirrorType mirrorType;
        public VerifyType verifyType;
        public ForensicsType forensicsType;
        public MirrorFlag mirrorFlag;
        public byte format;
        public int compressType;
        public PEWF_CASE_INFO caseInfo;
        /// <summary>
        /// This is a field initializer, so each instance gets its own Root node rather than a
        /// shared one.
        /// </summary>
        public FileX e01FileRoot = new FileX { Type = FileItemType.Root };
    }

    public class DiskCopyParas
    {
        public Disk SourceDisk { get; set; }

        public Disk DestDisk { get; set; }

        public VerifyType VerifyType { get; set; }

        public ForensicsType ForensicsType { get; set; }

        public MirrorFlag MirrorFlag { get; set; }

        public bool IsWapeLeftSectors { get; set; }

        public byte WapeCharType { get; set; }
    }

    public class MFVerify
    {
        public Disk SourceDisk { get; set; }

        public VerifyType VerifyType { get; set; }
    }

    public class DeepScanModel
    {
        public DeepScanModel()
        {
            // Nodes starts empty, so children can be added without a null check.
            Nodes = new List<DeepScanModel>();
        }

        public bool? Checked { get; set; }

        public Device Device { get; set; }

        public FileSystemType FileSystemType { get; set; }

        public List<DeepScanModel> Nodes { get; set; }
    }
}
