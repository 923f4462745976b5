/*
 * Holds one source added when creating an image: its full path, alias, icon, creation time, size,
 * item type, file attributes and RAID settings such as offset, device count, section total, RAID
 * type, manufacturer and read mode. Every settable property keeps its value in a private backing
 * field and raises a property-change notification through ModelBase under its own property name.
 * It does this on every assignment, even when the new value equals the old one. Name is the only
 * derived property: it has no backing field and is computed from Path on each read.
 */
namespace DORREVEX.DF.Presentation.Flow
{
    #region

    using System;
    using System.IO;

    using DORREVEX.DF.Domain;

    #endregion

    /// <summary>
    /// 创建镜像-添加源
    /// </summary>
    public class AddDeviceInfo : ModelBase
    {
        private string _Icon;
        /// <summary>
        /// 图标
        /// </summary>
        public string Icon
        {
            get
            {
                return _Icon;
            }
            set
            {
                _Icon = value;
                OnPropertyChanged("Icon");
            }
        }

        /// <summary>
        /// Full original path of the file. Name reads it on every call and splits it on
        /// backslashes.
        /// </summary>
        private string _Path;
        /// <summary>
        /// 原始地址  文件完整地址
        /// </summary>
        public string Path
        {
            get { return _Path; }
            set
            {
                _Path = value;
                OnPropertyChanged("Path");
            }
        }

        private string _alias;
        /// <summary>
        /// 设备别名
        /// </summary>
        public string Alias
        {
            get { return _alias; }
            set
            {
                _alias = value;
                OnPropertyChanged("Alias");
            }
        }

        /// <summary>
        /// 名称  文件名
        /// </summary>
        public string Name
        {
            // Computed from Path each time it is read, with no stored value and no change
            // notification of its own.
            get
            {
                // If Path counts as blank for IsNullOrEmptyOrWhiteSpace, the name is an empty
                // string and the backslash searches below are skipped.
                if (this.Path.IsNullOrEmptyOrWhiteSpace())
                {
                    return string.Empty;
                }

                // A path equal to the localized text for the LANGKEY_Kong_03027 key is returned
                // whole, without being searched for a backslash.
                if (this.Path.Equals(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_Kong_03027")))
                {
                    return this.Path;
                }

                // The name is whatever follows the last backslash. For example, C:\data\disk.img
                // gives disk.img. For D:\ the last backslash is at index 2, so Substring(3) on a
                // three-character string returns an empty name. Forward slashes are not treated as
                // separators.
                if (this.Path.IndexOf(@"\") > -1)
                {
                    return this.Path.Substring(this.Path.LastIndexOf(@"\") + 1);
                }

                // A path with no backslash, such as a bare file name, is used as its own name.
                return this.Path;
            }
        }

        private string _CreateTime;
		/// <summary>
        /// 创建时间
        /// </summary>
        public string CreateTime
        {
            get
            {
                return _CreateTime;
            }
            set
            {
                _CreateTime = value;
                OnPropertyChanged("CreateTime");
            }
        }

        /// <summary>
        /// Size in bytes. Its setter changes only this value, so SizeDisplay is not updated when
        /// Size changes and must be assigned separately.
        /// </summary>
        private long _Size;
        /// <summary>
        /// 文件大小  字节
        /// </summary>
        public long Size
        {
            get
            {
                return _Size;
            }
            set
            {
                _Size = value;
                OnPropertyChanged("Size");
            }
        }

        /// <summary>
        /// Formatted text for display, stored independently of Size.
        /// </summary>
        private string _SizeDisplay;
        /// <summary>
        /// 文件大小显示, 文件，用Size的格式化
        /// </summary>
        public string SizeDisplay
        {
            get
            {
                return _SizeDisplay;
            }
            set
            {
                _SizeDisplay = value;
                OnPropertyChanged("SizeDisplay");
            }
        }

        private FileItemType _ItemType;
        /// <summary>
        /// 添加文件类型FILE或Folder
        /// </summary>
        public FileItemType ItemType
        {
            get
            {
                return _ItemType;
            }
            set
            {
                _ItemType = value;
                OnPropertyChanged("ItemType");
            }
        }

        /// <summary>
        /// System.IO.FileAttributes is a flags enum, so one value can combine several attributes,
        /// for example Directory together with Hidden.
        /// </summary>
        private FileAttributes _Attribute;
        /// <summary>
        /// Directory, Archive, Device, ReadOnly, Hidden, System, Temporary
        /// </summary>
        public FileAttributes Attributes
        {
            get
            {
                return _Attribute;
            }
            set
            {
                _Attribute = value;
                OnPropertyChanged("Attributes");
            }
        }

        /// <summary>
        /// Unsigned 64-bit offset, so it can never be negative.
        /// </summary>
        private ulong _RaidOffset;
        /// <summary>
        /// 偏移地址
        /// </summary>
        public ulong RaidOffset
        {
            get
            {
                return _RaidOffset;
            }
            set
            {
                _RaidOffset = value;
                OnPropertyChanged("RaidOffset");
            }
        }

        /// <summary>
        /// IsRaidMissing and IsRaidEnabled are separate flags, and nothing in this class keeps them
        /// consistent with each other.
        /// </summary>
        private bool _IsRaidMissing;
        /// <summary>
        /// 源信息是否缺失
        /// </summary>
        public bool IsRaidMissing
        {
            get
            {
                return _IsRaidMissing;
            }
            set
            {
                _IsRaidMissing = value;
                OnPropertyChanged("IsRaidMissing");
            }
        }

        private bool _IsRaidEnabled;
        /// <summary>
        /// 标记该源是否有效
        /// </summary>
        public bool IsRaidEnabled
        {
            get
            {
                return _IsRaidEnabled;
            }
            set
            {
                _IsRaidEnabled = value;
                OnPropertyChanged("IsRaidEnabled");
            }
        }

        /// <summary>
        /// Plain int count with no range check in the setter.
        /// </summary>
        private int _DeviceCount;
        /// <summary>
        /// 设备数量
        /// </summary>
        public int DeviceCount
        {
            get
            {
                return _DeviceCount;
            }
            set
            {
                _DeviceCount = value;
                OnPropertyChanged("DeviceCount");
            }
        }

        /// <summary>
        /// Unsigned 64-bit total, so it can never be negative.
        /// </summary>
        private ulong _TotalSection;
        /// <summary>
        /// 总分区数
        /// </summary>
        public ulong TotalSection
        {
            get
            {
                return _TotalSection;
            }
            set
            {
                _TotalSection = value;
                OnPropertyChanged("TotalSection");
            }
        }

        private RaidType _RaidType;
        /// <summary>
        /// 分区类型
        /// </summary>
        public RaidType RaidType
        {
            get { return _RaidType; }
            set
            {
                _RaidType = value;
                OnPropertyChanged("RaidType");
            }
        }

        private Manufacturer _Manufacturer;
        /// <summary>
        /// 厂商类型
        /// </summary>
        public Manufacturer Manufacturer
        {
            get { return _Manufacturer; }
            set
            {
                _Manufacturer = value;
                OnPropertyChanged("Manufacturer");
            }
        }

        private RotateMod _RotateMod;
        /// <summary>
        /// 读取方式
        /// </summary>
        public RotateMod RotateMod
        {
            get
            {
                return _RotateMod;
            }
            set
            {
                _RotateMod = value;
                OnPropertyChanged("RotateMod");
            }
        }
    }
}
