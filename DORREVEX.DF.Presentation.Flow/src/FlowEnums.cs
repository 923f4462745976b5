/*
 * Declares the enumerations that the presentation flow uses to record dialog outcomes, the results
 * of long operations, and kinds of input such as device sources or bookmark origins. Most members
 * count up from zero in declaration order. A few enums carry explicit, non-sequential numbers that
 * must not be renumbered. One enum declares alias names that share the values of other members.
 */
using System.ComponentModel;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// Records which button closed the add-bookmark dialog.
    /// </summary>
    public enum AddBookMarkBehavior
    {
        Enter = 0,
        Cancel = 1,
    }

    /// <summary>
    /// Tells the bookmark dialog which tree or view the request came from.
    /// </summary>
    public enum AddBookMarkSourceType
    {
        FileSystemTree = 0,
        ForensicsResultTree = 1,
        FileView = 2,
        SecretSearchResultTree = 3,
    }

    /// <summary>
    /// Results of the add-device dialog, which covers stepping forward and selection as well as
    /// adding or cancelling.
    /// </summary>
    public enum AddDeviceBehavior
    {
        Add = 0,
        Next = 1,
        Select = 2,
        Cancel = 3,
    }

    public enum AddDeviceLocalRefreshBehavior
    {
        None = 0,
        Success = 1,
        Filed = 2,
    }

    /// <summary>
    /// Each Description holds a localization key for the display text, and the values are explicit,
    /// so casting gives 1 for Section and 16065 for Cylinder, not 0 and 1.
    /// </summary>
    public enum AddDeviceLocalRefreshFindType
    {
        [Description("LANGKEY_ShanQu_03042")]
        Section = 1,
        [Description("LANGKEY_ZhuMian_03043")]
        Cylinder = 16065,
    }

    /// <summary>
    /// Shared names do not share numbers with AddDeviceTypeInfoType: Local is 0 here but 1 there,
    /// because Root takes 0, so converting between the two by integer cast mismatches.
    /// </summary>
    public enum AddDeviceType
    {
        Local = 0,
        Mirror = 1,
        File = 2,
        Raid = 3,
    }

    /// <summary>
    /// Adds Root and Action on top of the device kinds, so a single enum can tag every entry in a
    /// device-type list.
    /// </summary>
    public enum AddDeviceTypeInfoType
    {
        Root = 0,
        Local = 1,
        Mirror = 2,
        File = 3,
        RAID = 4,
        Action = 5,
    }

    /// <summary>
    /// Records what the user chose in the automatic forensics dialog, while
    /// AutoForensicsReportBehavior records how the run ended.
    /// </summary>
    public enum AutoForensicsBehavior
    {
        Run = 0,
        Stop = 1,
        Cancel = 2,
    }

    public enum AutoForensicsReportBehavior
    {
        Success = 0,
        Fail = 1,
        Cancel = 2,
    }

    /// <summary>
    /// The uppercase names are aliases with the same values as password and recovery, so they
    /// compare equal, and ToString on either value may yield either name.
    /// </summary>
    public enum BitLockerKeyType
    {
        password = 8192,
        recovery = 2048,
        BITLOCKER_ENTER_PASSWORD_KEY = password,
        BITLOCKER_ENTER_RECOVERY_KEY = recovery,
    }

    public enum CreateCaseBehavior
    {
        Create = 0,
        Next = 1,
        Cancel = 2,
    }

    public enum DeepRecoveryBehavior
    {
        None = 0,
        Success = 1,
        Filed = 2,
    }

    public enum DeviceManagerBehavior
    {
        Mirror = 0,
        DataClear = 1,
        Cancel = 2,
    }

    /// <summary>
    /// The drive check, copy, mirror and wipe enums share the layout Begin 0, Success 1, Error 2
    /// and Failure 3.
    /// </summary>
    public enum DriveCheckBehavior
    {
        Begin = 0,
        Success = 1,
        Error = 2,
        Failure = 3,
    }

    public enum DriveCopyBehavior
    {
        Begin = 0,
        Success = 1,
        Error = 2,
        Failure = 3,
    }

    public enum DriveLogBehavior
    {
        Close = 0,
        Error = 1,
    }

    public enum DriveMirrorBehavior
    {
        Begin = 0,
        Success = 1,
        Error = 2,
        Failure = 3,
    }

    public enum DriveWipeBehavior
    {
        Begin = 0,
        Success = 1,
        Error = 2,
        Failure = 3,
    }

    public enum E01MirrorBehavior
    {
        None = 0,
        Success = 1,
        Filed = 2,
    }

    public enum EditBookMarkBehavior
    {
        Enter = 0,
        Cancel = 1,
    }

    /// <summary>
    /// Tells the edit dialog whether it is creating a bookmark container, editing one, or editing a
    /// single bookmark.
    /// </summary>
    public enum EditBookMarkType
    {
        CreateBookMarkContainer = 0,
        EditBookMarkContainer = 1,
        EditBookMark = 2,
    }

    public enum FileAccessAnalysisBehavior
    {
        None = 0,
        Success = 1,
        Filed = 2,
    }

    public enum FileAnalysisBehavior
    {
        Enter = 0,
        Stop = 1,
        Cancel = 2,
    }

    public enum FileAnalysisReportBehavior
    {
        Success = 0,
        Filed = 1,
        Export = 0,
    }

    public enum FileFilterBehavior
    {
        Enter = 0,
        Cancel = 1,
    }

    /// <summary>
    /// Pairs each search kind with a matching result state: QuickSearch 0 with QuickSearchResult 2,
    /// and DepthSearch 1 with DepthSearchResult 3.
    /// </summary>
    public enum FileSearchBehavior
    {
        QuickSearch = 0,
        DepthSearch = 1,
        QuickSearchResult = 2,
        DepthSearchResult = 3,
    }

    public enum FileSuspiciousBehavior
    {
        Enter = 0,
        Cancel = 1,
        Error = 2,
    }

    public enum KeyWordBehavior
    {
        EditEnter = 0,
        AddEnter = 1,
        Cancel = 2,
    }

    public enum MFTExportBehavior
    {
        Success = 0,
        Failed = 1,
    }

    public enum MemoryMirrorBehavior
    {
        Success = 0,
        Filed = 1,
        Cancel = 2,
    }

    public enum MfDriveActionType
    {
        Left = 0,
        Right = 1,
        One = 2,
    }

    public enum RawScanBehavior
    {
        Success = 0,
        Failure = 1,
        Stop = 2,
        Exit = 3,
    }

    public enum ResourceExportType
    {
        File = 0,
        Data = 1,
    }

    public enum ResourceOutPutBehavior
    {
        None = 0,
        Success = 1,
        Filed = 2,
    }

    /// <summary>
    /// Selects what an output operation writes: FileX, a path, or Mft data.
    /// </summary>
    public enum ResourceOutPutType
    {
        FileX = 0,
        Path = 1,
        Mft = 2,
    }

    public enum SecretDocumentAnalysisBehavior
    {
        Success = 0,
        Filed = 1,
    }

    public enum SelectDeviceBehavior
    {
        Enter = 0,
        Cancel = 1,
    }

    /// <summary>
    /// Basic is the only member, and ISystemSetView.GetSetType returns values of this type.
    /// </summary>
    public enum SystemSetItemType
    {
        Basic = 0,
    }

    public enum ThumbFileBehavior
    {
        Enter = 0,
        Cancel = 1,
        Error = 2,
    }

    public enum TimeLineBehavior
    {
        None = 0,
        Success = 1,
        Filed = 2,
    }
}
