/*
 * Wraps the domain's disks, mirrors, RAID sets and partitions as bindable rows for a WPF device
 * list, and most setters raise a property-change notification. The static Convert overloads copy
 * fields from a domain object and keep that object in Data. For container devices they also build
 * child rows whose Parent points back up, and GetCaseDevice assembles such a tree from a case's
 * device list. The search-range setters chain: setting StarSearchSection recomputes
 * SearchStartSectionValue and SearchSizeSection, and setting EndSearchSection recomputes
 * SearchSizeSection again, so the order of assignments in the converters decides the final values.
 * Update and UpdateEx go the other way, copying each row's Checked state and Alias back into the
 * domain objects held in Data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Wpf.Control;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// Each row keeps its source domain object in Data. The Update methods and GetDeviceFromFilexID
    /// cast it back to Disk, Mirror, Raid, Partition or Device, so Data is expected to hold one of
    /// those types.
    /// </summary>
    public class DeviceInfo : ViewModelBase
    {
        #region ViewModelBase遍历
        private string _ID;
        private FileItemType _Type;
        private bool? _Checked;
        private string _Name;
        private string _NameDesc;
        private string _Discription;
        private string _DeviceType;
        private string _SizeDesc;
        private string _FreeSizeDesc;
        private string _SerialNumber;
        private object _Data;//设备对象
        private DeviceInfo _Parent;//上级设备
        /// <summary>
        /// The converters that fill this store a List&lt;DeviceInfo&gt;. GetCaseDevice casts Items
        /// back to List to append partitions, so any other IEnumerable stored here would make that
        /// cast yield null.
        /// </summary>
        private IEnumerable<DeviceInfo> _Items;//下级信息
        private bool _IsLoad;//设备是否已经加载
        private string _Icon;//图标
        private UInt64 _SectorOffset;//磁盘扇区偏移
        /// <summary>
        /// Every converter that sets it uses SectorOffset + TotalSectors. For example, offset 2048
        /// and 10000 sectors give 12048, the first sector after the range.
        /// </summary>
        private UInt64 _EndOffset;//结束扇区偏移
        private bool _IsError;//是否错误
        private UInt64 _TotalSection;//总共扇区
        private UInt64 _StarSection;//起始扇区
        private UInt64 _StarSearchSection;//起始搜索扇区
        private UInt64 _EndSearchSection;//结束搜索扇区
        /// <summary>
        /// Recomputed by both the StarSearchSection and EndSearchSection setters, in addition to
        /// being assigned directly.
        /// </summary>
        private UInt64 _SearchSizeSection;//搜索范围扇区大小
        private UInt64 _SearchStartSectionValue;//搜索扇区偏移
        /// <summary>
        /// Built lazily by _GetFileSystemInfos and then shared by every instance.
        /// </summary>
        private static List<EnumInfo> _FileSystemInfos;//FileSystem集合
        private DORREVEX.XDD.Control.EnumInfo _FileSystem;//文件系统
        private UInt64 _RaidOffset;
        private bool _IsRaidMissing;//备份为阵列成员
        private bool _IsRaidEnabled;//脱机阵列成员 
        private int _DeviceCount;//阵列成员个数
        private RaidType _RaidType;//阵列类型
        private DORREVEX.DF.Domain.Manufacturer _Manufacturer;//厂商
        private DORREVEX.DF.Domain.RotateMod _RotateMod;//转数
        private string _Remark;//配置组设置
        private string _alias;//设备别名
        private DORREVEX.XDD.Control.EnumInfo _FindType;//搜寻类型
        /// <summary>
        /// Filled once by the static constructor and exposed to every instance through
        /// FildTypeItems.
        /// </summary>
        private static List<EnumInfo> _FildTypeItems;//文件类型
        #endregion
        static DeviceInfo()
        {
            // Runs once before the type is first used, so every row's FildTypeItems returns this
            // same list object.
            _FildTypeItems = EnumInfo.GetEnumInfos(typeof(AddDeviceLocalRefreshFindType));
        }
        /// <summary>
        /// ID[绑定专用]
        /// </summary>
        public string ID
        {
            get
            {
                return this._ID;
            }
            // Unlike the other setters here, this one raises no PropertyChanged, so a view bound
            // to ID will not refresh if the value changes after binding.
            set
            {
                this._ID = value;
            }
        }
        /// <summary>
        ///文件Item类型
        /// </summary>
        public FileItemType Type
        {
            get
            {
                return this._Type;
            }
            set
            {
                this._Type = value;
                // The string passed to OnPropertyChanged must match the property name exactly for
                // WPF bindings to refresh; the same holds for every notifying setter below.
                this.OnPropertyChanged("Type");
            }
        }
        /// <summary>
        ///是否选择
        /// </summary>
        public bool? Checked
        {
            get
            {
                return this._Checked;
            }
            // Null is a third value alongside true and false, and the Update methods copy it as is
            // into the domain object's Checked.
            set
            {
                this._Checked = value;
                OnPropertyChanged("Checked");
            }
        }
        /// <summary>
        ///名称
        /// </summary>
        [Display(Width = 160, Text = "LANGKEY_MingCheng_03153", ColumnIndex = 1)]
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                this._Name = value;
                this.OnPropertyChanged("Name");
            }
        }
        /// <summary>
        ///名称描述
        /// </summary>
        [Display(Width = 160, Text = "LANGKEY_MingCheng_03154", ColumnIndex = 1)]
        public string NameDesc
        {
            get
            {
                return this._NameDesc;
            }
            set
            {
                this._NameDesc = value;
                this.OnPropertyChanged("NameDesc");
            }
        }
        /// <summary>
        ///描述
        /// </summary>
        [Display(Width = 160, Text = "LANGKEY_MiaoShu_03155", ColumnIndex = 2)]
        public string Discription
        {
            get
            {
                return this._Discription;
            }
            set
            {
                this._Discription = value;
                OnPropertyChanged("Discription");
            }
        }
        /// <summary>
        ///设备类型
        /// </summary>
        [Display(Width = 160, Text = "LANGKEY_SheBeiLeiXing_03156", ColumnIndex = 3)]
        public string DeviceType
        {
            get
            {
                return this._DeviceType;
            }
            set
            {
                this._DeviceType = value;
                this.OnPropertyChanged("DeviceType");
            }
        }
        /// <summary>
        ///大小描述
        /// </summary>
        [Display(Width = 160, Text = "LANGKEY_DaXiao_03157", ColumnIndex = 4)]
        public string SizeDesc
        {
            get
            {
                return this._SizeDesc;
            }
            set
            {
                this._SizeDesc = value;
                OnPropertyChanged("SizeDesc");
            }
        }
        /// <summary>
        ///可用空间描述
        /// </summary>
        [Display(Width = 160, Text = "LANGKEY_KeYongKongJian_03158", ColumnIndex = 5)]
        public string FreeSizeDesc
        {
            get
            {
                return this._FreeSizeDesc;
            }
            set
            {
                this._FreeSizeDesc = value;
                this.OnPropertyChanged("FreeSizeDesc");
            }
        }

        /// <summary>
        ///序列号
        /// </summary>
        [Display(Width = 160, Text = "LANGKEY_XuLieHao_03159", ColumnIndex = 6)]
        public string SerialNumber
        {
            get
            {
                return this._SerialNumber;
            }
            set
            {
                this._SerialNumber = value;
                this.OnPropertyChanged("SerialNumber");
            }
        }
        /// <summary>
        ///元数据[绑定专用]
        /// </summary>
        public object Data
        {
            get
            {
                return this._Data;
            }
            set
            {
                // Holds a reference to the domain object itself, so the Update methods change that
                // same object when they write Checked and Alias back.
                this._Data = value;
                OnPropertyChanged("Data");
            }
        }
        /// <summary>
        ///上级设备
        /// </summary>
        public DeviceInfo Parent
        {
            get
            {
                return this._Parent;
            }
            set
            {
                this._Parent = value;
                // Set by the container converters and by GetCaseDevice when a row is placed under
                // another row; top-level rows keep null.
                this.OnPropertyChanged("Parent");
            }
        }
        /// <summary>
        ///下级信息
        /// </summary>
        public IEnumerable<DeviceInfo> Items
        {
            get
            {
                return this._Items;
            }
            set
            {
                this._Items = value;
                // Only assigning a new collection raises Items. Adding to the existing List in
                // place, as GetCaseDevice does, raises nothing.
                OnPropertyChanged("Items");
            }
        }
        /// <summary>
        ///设备是否已经加载
        /// </summary>
        public bool IsLoad
        {
            get
            {
                return this._IsLoad;
            }
            set
            {
                this._IsLoad = value;
                this.OnPropertyChanged("IsLoad");
            }
        }
        /// <summary>
        ///图标
        /// </summary>
        public string Icon
        {
            get
            {
                return this._Icon;
            }
            set
            {
                this._Icon = value;
                this.OnPropertyChanged("Icon");
            }
        }
        /// <summary>
        ///磁盘扇区偏移[绑定专用]
        /// </summary>
        public UInt64 SectorOffset
        {
            get
            {
                return this._SectorOffset;
            }
            set
            {
                this._SectorOffset = value;
                this.OnPropertyChanged("SectorOffset");
            }
        }
        /// <summary>
        ///结束扇区偏移
        /// </summary>
        public UInt64 EndOffset
        {
            get
            {
                return this._EndOffset;
            }
            set
            {
                this._EndOffset = value;
                this.OnPropertyChanged("EndOffset");
            }
        }
        /// <summary>
        ///是否错误
        /// </summary>
        public bool IsError
        {
            get
            {
                return this._IsError;
            }
            set
            {
                this._IsError = value;
                OnPropertyChanged("IsError");
            }
        }
        /// <summary>
        ///总共扇区
        /// </summary>
        public UInt64 TotalSection
        {
            get
            {
                return this._TotalSection;
            }
            set
            {
                this._TotalSection = value;
                this.OnPropertyChanged("TotalSection");
            }
        }
        /// <summary>
        ///起始扇区
        /// </summary>
        public UInt64 StarSection
        {
            get
            {
                return this._StarSection;
            }
            set
            {
                this._StarSection = value;
                OnPropertyChanged("StarSection");
            }
        }
        /// <summary>
        ///起始搜索扇区[其实偏移扇区] [绑定专用]
        /// </summary>
        public UInt64 StarSearchSection
        {
            get
            {
                return this._StarSearchSection;
            }
            set
            {
                this._StarSearchSection = value;
                OnPropertyChanged("StarSearchSection");
                // Both derived values are computed from the current SectorOffset and EndOffset, so
                // those must be set first. For example, SectorOffset 2048, EndOffset 12048 and a
                // start of 4096 give SearchStartSectionValue 2048 and SearchSizeSection 7952.
                SearchStartSectionValue = value - SectorOffset;//默认计算其实扇区偏移量
                SearchSizeSection = EndOffset - value;//默认计算搜索范围扇区大小
            }
        }
        /// <summary>
        ///结束搜索扇区
        /// </summary>
        public UInt64 EndSearchSection
        {
            get
            {
                return this._EndSearchSection;
            }
            set
            {
                this._EndSearchSection = value;
                OnPropertyChanged("EndSearchSection");
                // Measured from the current StarSearchSection. A later change to StarSearchSection
                // resets the size to EndOffset minus the new start, not to this end. For example,
                // start 4096 and end 8192 give 4096.
                SearchSizeSection = value - StarSearchSection;//默认计算搜索范围扇区大小
            }
        }
        /// <summary>
        ///搜索范围扇区范围[绑定专用,不做计算]
        /// </summary>
        public UInt64 SearchSizeSection
        {
            get
            {
                return this._SearchSizeSection;
            }
            set
            {
                this._SearchSizeSection = value;
                this.OnPropertyChanged("SearchSizeSection");
            }
        }
        /// <summary>
        ///搜索扇区偏移[绑定专用,不做计算]
        /// </summary>
        public UInt64 SearchStartSectionValue
        {
            get
            {
                return this._SearchStartSectionValue;
            }
            set
            {
                this._SearchStartSectionValue = value;
                this.OnPropertyChanged("SearchStartSectionValue");
            }
        }
        /// <summary>
        ///FileSystem集合
        /// </summary>
        public List<EnumInfo> FileSystemInfos
        {
            get
            {
                // Returns the shared static list, so every instance sees the same object and any
                // change made to it.
                return _GetFileSystemInfos();
            }
        }
        /// <summary>
        ///FileSystem集合
        /// </summary>
        private static List<EnumInfo> _GetFileSystemInfos()
        {
            //默认是系统所有的枚举,过滤掉UnKnown类型的枚举
            if (_FileSystemInfos == null)
                _FileSystemInfos = EnumInfo.GetEnumInfos(typeof(FileSystemType)).Where(n => !n.Name.Equals("UnKnown")).ToList();

            // Entries whose Name is exactly "UnKnown" are absent, so GetFileSystemInfo returns
            // null for that enum value.
            return _FileSystemInfos;
        }
        /// <summary>
        ///文件系统
        /// </summary>
        public EnumInfo FileSystem
        {
            get
            {
                return this._FileSystem;
            }
            set
            {
                this._FileSystem = value;
                this.OnPropertyChanged("FileSystem");
            }
        }
        /// <summary>
        ///阵列偏移地址
        /// </summary>
        public UInt64 RaidOffset
        {
            get
            {
                return this._RaidOffset;
            }
            set
            {
                this._RaidOffset = value;
                OnPropertyChanged("RaidOffset");
            }
        }
        /// <summary>
        ///备份为阵列成员
        /// </summary>
        public bool IsRaidMissing
        {
            get
            {
                return this._IsRaidMissing;
            }
            set
            {
                this._IsRaidMissing = value;
                OnPropertyChanged("IsRaidMissing");
            }
        }
        /// <summary>
        ///脱机阵列成员 
        /// </summary>
        public bool IsRaidEnabled
        {
            get
            {
                return this._IsRaidEnabled;
            }
            set
            {
                this._IsRaidEnabled = value;
                OnPropertyChanged("IsRaidEnabled");
            }
        }
        /// <summary>
        ///阵列成员个数
        /// </summary>
        public int DeviceCount
        {
            get
            {
                return this._DeviceCount;
            }
            set
            {
                this._DeviceCount = value;
                OnPropertyChanged("DeviceCount");
            }
        }
        /// <summary>
        ///阵列类型
        /// </summary>
        public RaidType RaidType
        {
            get
            {
                return this._RaidType;
            }
            set
            {
                this._RaidType = value;
                this.OnPropertyChanged("RaidType");
            }
        }
        /// <summary>
        ///厂商
        /// </summary>
        public DORREVEX.DF.Domain.Manufacturer Manufacturer
        {
            get
            {
                return this._Manufacturer;
            }
            set
            {
                this._Manufacturer = value;
                OnPropertyChanged("Manufacturer");
            }
        }
        /// <summary>
        ///转数
        /// </summary>
        public DORREVEX.DF.Domain.RotateMod RotateMod
        {
            get
            {
                return this._RotateMod;
            }
            set
            {
                this._RotateMod = value;
                this.OnPropertyChanged("RotateMod");
            }
        }
        /// <summary>
        ///配置组设置
        /// </summary>
        public string Remark
        {
            get
            {
                return this._Remark;
            }
            set
            {
                this._Remark = value;
                OnPropertyChanged("Remark");
            }
        }
        /// <summary>
        ///设备别名[绑定专用]
        /// </summary>
        public string Alias
        {
            get
            {
                return this._alias;
            }
            set
            {
                this._alias = value;
                this.OnPropertyChanged("Alias");
            }
        }
        /// <summary>
        ///搜寻类型
        /// </summary>
        public EnumInfo FindType
        {
            get
            {
                return this._FindType;
            }
            set
            {
                this._FindType = value;
                OnPropertyChanged("FindType");
                // Changing the search type also swaps the localized hint in Remark. The
                // sector-by-sector search gets one hint and every other type gets the other.
                if (value.Value == (int)AddDeviceLocalRefreshFindType.Section)
                {
                    // Assigning Remark goes through its setter, so views bound to Remark refresh
                    // along with FindType.
                    Remark = Language.Get("LANGKEY_ZhuGeShanQuChaZhaoSuDuHenManSh_03161");
                }
                else
                {
                    Remark = (string)Language.Get("LANGKEY_ZhuZhuMianGeShanQuChaZhaoSuDuJ_03160");
                }
            }
        }
        /// <summary>
        ///文件类型
        /// </summary>
        public List<EnumInfo> FildTypeItems
        {
            get
            {
                // Same list object for every instance, filled by the static constructor.
                return DeviceInfo._FildTypeItems;
            }

        }
        /// <summary>
        ///打开句柄[绑定专用]
        /// </summary>
        public System.IntPtr OpenHandle
        {
            // Auto-property without change notification. Convert copies it from the source Disk,
            // Mirror, Raid or Device, and UpdateEx passes a container's handle down to its
            // partitions.
            get;
            set;
        }
        /// <summary>
        ///装载句柄
        /// </summary>

        public System.IntPtr MountHandle
        {
            // Only Convert(Partition) sets this, from the partition's own mount handle; no change
            // notification is raised.
            get;
            set;
        }

        private bool _isBitLocker;
        /// <summary>
        /// 是否BitLocker加密
        /// </summary>
        public bool IsBitLocker
        {
            get
            {
                return _isBitLocker;
            }
            set
            {
                // Convert(Partition) sets this to true when the partition's DeviceType string
                // equals the BitLocker name; nothing in this class sets it back to false.
                _isBitLocker = value;
                this.OnPropertyChanged("IsBitLocker");
            }
        }

        private bool _isVerifyBitLocker;
        /// <summary>
        /// 是否已验证BitLocker
        /// </summary>
        public bool IsVerifyBitLocker
        {
            get
            {
                return _isVerifyBitLocker;
            }
            set
            {
                _isVerifyBitLocker = value;
                this.OnPropertyChanged("IsVerifyBitLocker");
            }
        }
        /// <summary>
        /// 获取设备表格列
        /// </summary>
        /// <returns></returns>
        public static List<GridViewColumn> GetGridViewColumns()
        {
            // Builds a fresh list on each call, with Header text taken from Language.Get at call
            // time. Each FieldName names a public property of this class, so renaming Checked,
            // Alias or the other properties means updating these strings too.
            List<GridViewColumn> items = new List<GridViewColumn>();
            items.Add(new GridViewColumn() { FieldName = "Checked",IsDynamic =true,Header = Language.Get("LANGKEY_MingCheng_03162"), Width = 190, Type = GridViewColumnType.Checked, TemplateKey = "checked_data_template" });
            // Alias uses the same GridViewColumnType.Checked as the first column but the text-box
            // template key. The Update methods later copy Alias back to the domain objects.
            items.Add(new GridViewColumn() { FieldName = "Alias", IsDynamic = true, Header = Language.Get("LANGKEY_ZiDingYiMingCheng_0001"), Width = 190, Type = GridViewColumnType.Checked, TemplateKey = "textBox_data_template" });
            items.Add(new GridViewColumn() { FieldName = "Discription", IsDynamic = true, Header = Language.Get("LANGKEY_MiaoShu_03163"), Width = 200, Type = GridViewColumnType.Text });
            items.Add(new GridViewColumn() { FieldName = "DeviceType",IsDynamic =true, Header = Language.Get("LANGKEY_SheBeiLeiXing_03164"), Width = 100, Type = GridViewColumnType.Text });
            items.Add(new GridViewColumn() { FieldName = "SizeDesc", IsDynamic =true , Header = Language.Get("LANGKEY_DaXiao_03165"), Width = 100, Type = GridViewColumnType.Text });
            // TotalSection, SectorOffset and EndOffset are shown as their raw UInt64 sector
            // values, unlike the preformatted SizeDesc text.
            items.Add(new GridViewColumn() { FieldName = "TotalSection", IsDynamic = true, Header = Language.Get("LANGKEY_ZongShanQuShu_03166"), Width = 120, Type = GridViewColumnType.Text });
            items.Add(new GridViewColumn() { FieldName = "SectorOffset", IsDynamic = true, Header = Language.Get("LANGKEY_KaiShiShanQuShu_03167"), Width = 120, Type = GridViewColumnType.Text });
            items.Add(new GridViewColumn() { FieldName = "EndOffset", IsDynamic = true, Header = Language.Get("LANGKEY_JieShuShanQuShu_03168"), Width = 120, Type = GridViewColumnType.Text });
            items.Add(new GridViewColumn() { FieldName = "SerialNumber", IsDynamic = true, Header = Language.Get("LANGKEY_XuLieHao_03169"), Width = 200, Type = GridViewColumnType.Text });
            return items;
        }
        /// <summary>
        ///从持久化类中转换一个DeviceInfo
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public static DeviceInfo Convert(Device device)
        {
            // Copies only descriptive fields and the open handle. Offsets, search range and
            // FileSystem stay at their defaults, and Items stays null, so this row has no child
            // rows.
            DeviceInfo info = new DeviceInfo();
            info.ID = device.ID;
            info.Name = device.Name;
            info.Alias = device.Alias;
            info.Discription = device.Discription;
            info.DeviceType = device.DeviceType;
            info.SizeDesc = device.SizeDesc;
            info.SerialNumber = device.SerialNumber;
            info.FreeSizeDesc = device.FreeSizeDesc;
            info.TotalSection = device.TotalSectors;
            info.IsLoad = device.IsLoad;
            info.Data = device;
            info.Icon = device.Icon;
            info.OpenHandle = device.OpenHandle;
            return info;
        }

        /// <summary>
        /// Builds a mirror row. When isConvertPartition is true it adds one child row per
        /// partition, each with Parent set to this row. With Partitions null the row gets an empty
        /// list, and with isConvertPartition false Items stays null.
        /// </summary>
        public static DeviceInfo Convert(Mirror mirror, bool isConvertPartition = true)
        {
            DeviceInfo info;

            info = new DeviceInfo();
            info.ID = mirror.ID;
            info.Name = mirror.Name;
            info.Data = mirror;
            info.Alias = mirror.Alias;//绑定别名
            info.NameDesc = mirror.Name;
            if (isConvertPartition)
            {
                List<DeviceInfo> childrens = new List<DeviceInfo>();
                if (mirror.Partitions != null)
                {
                    foreach (Partition item in mirror.Partitions)
                    {
                        DeviceInfo childInfo = Convert(item);
                        {
                            childInfo.Parent = info;
                        }
                        childrens.Add(childInfo);
                    }
                }
                info.Items = childrens;
            }
            info.Discription = mirror.Discription;
            info.DeviceType = mirror.DeviceType;
            info.SizeDesc = mirror.SizeDesc;
            info.SerialNumber = mirror.SerialNumber;
            info.FreeSizeDesc = mirror.FreeSizeDesc;
            info.IsLoad = mirror.IsLoad;
            info.Icon = mirror.Icon;

            //阵列无扇区偏移量
            info.TotalSection = mirror.TotalSectors;
            info.SectorOffset = mirror.SectorOffset;
            info.EndOffset = mirror.SectorOffset + mirror.TotalSectors;
            // The StarSearchSection setter recomputes SearchStartSectionValue and
            // SearchSizeSection from the SectorOffset and EndOffset set just above. The
            // EndSearchSection setter then replaces SearchSizeSection with EndSearchSection minus
            // StarSearchSection. For example, SectorOffset 0 and 5000 sectors end with EndOffset
            // 5000, SearchStartSectionValue 0 and SearchSizeSection 5000.
            info.StarSearchSection = 0;
            info.SearchSizeSection = mirror.TotalSectors;
            info.EndSearchSection = mirror.SectorOffset + mirror.TotalSectors;
            info.OpenHandle = mirror.OpenHandle;
            return info;
        }

        /// <summary>
        /// Same shape as the mirror overload: optional child partition rows pointing back to this
        /// row, then the same sector fields assigned in the same order, so the search-range setters
        /// produce the same results.
        /// </summary>
        public static DeviceInfo Convert(Raid raid, bool isConvertPartition = true)
        {
            DeviceInfo info;
            info = new DeviceInfo();
            info.ID = raid.ID;
            info.Name = raid.Name;
            info.Data = raid;
            info.Alias = raid.Alias;//绑定别名
            
            if (isConvertPartition)
            {
                List<DeviceInfo> childrens = new List<DeviceInfo>();
                if (raid.Partitions != null)
                {
                    foreach (Partition item in raid.Partitions)
                    {
                        DeviceInfo childInfo = Convert(item);
                        {
                            childInfo.Parent = info;
                        }
                        childrens.Add(childInfo);
                    }
                }
                info.Items = childrens;
            }
            info.NameDesc = raid.Name;
            info.Discription = raid.Discription;
            info.DeviceType = raid.DeviceType;
            info.SizeDesc = raid.SizeDesc;
            info.SerialNumber = raid.SerialNumber;
            info.FreeSizeDesc = raid.FreeSizeDesc;
            info.IsLoad = raid.IsLoad;
            info.Icon = raid.Icon;

            //阵列无扇区偏移量
            info.TotalSection = raid.TotalSectors;
            info.SectorOffset = raid.SectorOffset;
            info.EndOffset = raid.SectorOffset + raid.TotalSectors;
            // As in the mirror overload, the final SearchSizeSection comes from the
            // EndSearchSection assignment, which overwrites the TotalSectors value assigned in
            // between. With SectorOffset 100 and 5000 sectors it ends as 5100.
            info.StarSearchSection = 0;
            info.SearchSizeSection = raid.TotalSectors;
            info.EndSearchSection = raid.SectorOffset + raid.TotalSectors;
            info.OpenHandle = raid.OpenHandle;

            return info;
        }
        /// <summary>
        ///分区 2017年5月31日 星期三
        /// </summary>
        public static DeviceInfo Convert(Partition partition)
        {
            // Does not set Parent; the container converters and GetCaseDevice set it after this
            // returns.
            DeviceInfo partitionInfo;
            partitionInfo = new DeviceInfo();
            partitionInfo.ID = partition.ID;
            partitionInfo.Name = partition.Name;
            partitionInfo.Alias = partition.Alias;//绑定别名
            partitionInfo.NameDesc = partition.NameDesc;
            partitionInfo.Icon = partition.Icon;
            partitionInfo.Discription = partition.Discription;
            partitionInfo.Data = partition;
            // BitLocker is detected by comparing the partition's DeviceType string with the
            // ToSafeString form of the enum value, not by looking at FileSystem.
            if (partition.DeviceType == FileSystemType.BitLocker.ToSafeString())
            {
                partitionInfo.IsBitLocker = true;
            }
            partitionInfo.DeviceType = partition.DeviceType;
            partitionInfo.SizeDesc = partition.SizeDesc;
            partitionInfo.SerialNumber = partition.SerialNumber;
            partitionInfo.FreeSizeDesc = partition.FreeSizeDesc;
            partitionInfo.TotalSection = partition.TotalSectors;
            // Null when the partition's FileSystem has no entry in the filtered list, as for
            // UnKnown.
            partitionInfo.FileSystem = GetFileSystemInfo(partition.FileSystem);
            partitionInfo.IsLoad = partition.IsLoad;
            // EndOffset and SectorOffset are set before StarSearchSection because its setter reads
            // both.
            partitionInfo.EndOffset = partition.SectorOffset + partition.TotalSectors;
            partitionInfo.SectorOffset = partition.SectorOffset;
            // Trace for SectorOffset 2048 and 10000 sectors: this setter gives
            // SearchStartSectionValue 0 and SearchSizeSection 10000, and the two explicit lines
            // below repeat those values. The EndSearchSection setter then computes 12048 - 2048 =
            // 10000 again, so a partition's search range is exactly its own sectors.
            partitionInfo.StarSearchSection = partition.SectorOffset;
            partitionInfo.SearchSizeSection = partition.TotalSectors;//分区同步搜索扇区范围
            partitionInfo.SearchStartSectionValue = 0;//分区绑定搜索扇区偏移-固定0
            partitionInfo.EndSearchSection = partition.SectorOffset + partition.TotalSectors;//分区固定结尾搜索扇区
            //映射分区设备的装载句柄
            partitionInfo.MountHandle = partition.MountHandle;
            return partitionInfo;
        }
        /// <summary>
        ///分区 2017年5月31日 星期三
        /// </summary>
        public static List<DeviceInfo> Convert(IEnumerable<Partition> partitions)
        {
            // Builds a flat list of partition rows with Parent left null. The input is enumerated
            // directly, so passing null throws.
            var rows = new List<DeviceInfo>();
            foreach (var item in partitions)
            {
                rows.Add(DeviceInfo.Convert(item));
            }
            return rows;
        }

        /// <summary>
        /// Sector fields are set before the child partitions are built. The children don't read
        /// them, so order matters only among the search-range setters.
        /// </summary>
        public static DeviceInfo Convert(Disk disk, bool isConvertPartition = true)
        {
            DeviceInfo diskInfo = new DeviceInfo();
            diskInfo.ID = disk.ID;
            diskInfo.Name = disk.Name;
            diskInfo.NameDesc = disk.Name;
            diskInfo.Alias = disk.Alias;//绑定别名
            diskInfo.Discription = disk.Discription;
            diskInfo.DeviceType = disk.DeviceType;
            diskInfo.SizeDesc = disk.SizeDesc;
            diskInfo.SerialNumber = disk.SerialNumber;
            diskInfo.FreeSizeDesc = disk.FreeSizeDesc;
            diskInfo.IsLoad = disk.IsLoad;
            diskInfo.Icon = disk.Icon;
            diskInfo.Data = disk;
            //磁盘扇区偏移量
            diskInfo.TotalSection = disk.TotalSectors;
            diskInfo.SectorOffset = disk.SectorOffset;
            diskInfo.EndOffset = disk.SectorOffset+disk.TotalSectors;
            //磁盘绑定搜索扇区:起始和结束-计算
            diskInfo.StarSearchSection = 0;//同其实扇区搜索偏移
            diskInfo.SearchSizeSection = disk.TotalSectors;//磁盘默认是整个设备搜索范围
            diskInfo.EndSearchSection = disk.SectorOffset + disk.TotalSectors;//磁盘固定结尾搜索扇区
            diskInfo.OpenHandle = disk.OpenHandle;

            if (isConvertPartition)
            {
                List<DeviceInfo> childrens = new List<DeviceInfo>();
                // With Partitions null the disk still gets an empty Items list, so code iterating
                // Items sees zero children rather than null.
                if (disk.Partitions != null)
                foreach (Partition item in disk.Partitions)
                {
                    DeviceInfo childInfo = Convert(item);
                    {
                        childInfo.Parent = diskInfo;
                    }
                    childrens.Add(childInfo);
                }
                diskInfo.Items = childrens;
            }
            return diskInfo;
        }

        /// <summary>
        /// Converts every disk together with its partition rows, keeping the input order.
        /// </summary>
        public static List<DeviceInfo> Convert(IEnumerable<Disk> disks)
        {
            List<DeviceInfo> rows = new List<DeviceInfo>();

            foreach (var disk in disks)
            {
                DeviceInfo info = DeviceInfo.Convert(disk);
                rows.Add(info);
            }
            return rows;
        }

        /// <summary>
        /// 同步磁盘及其分区的选择状态和别名
        /// </summary>
        /// <param name="infos"></param>
        /// <returns></returns>
        public static List<Disk> Update(IEnumerable<DeviceInfo> infos)
        {
            // Writes the rows' state back into the Disk and Partition objects held in Data and
            // returns those same Disk objects. Each row's Data is cast with as Disk and its Items
            // is enumerated, so every row is expected to hold a Disk and a non-null Items list, as
            // Convert(Disk) with partitions provides.
            List<Disk> disks = new List<Disk>();
            foreach (var item in infos)
            {
                Disk disk = item.Data as Disk;
                disk.Checked = item.Checked;
                // A disk's alias is replaced only when the row's Alias passes IsValid; otherwise
                // the disk keeps its existing alias. Partition aliases below are copied
                // unconditionally.
                if (item.Alias.IsValid())
                {
                    disk.Alias = item.Alias;
                }
                disks.Add(disk);
                //同步子项
                foreach (var child in item.Items)
                {
                    Partition partition = child.Data as Partition;
                    partition.Checked = child.Checked;
                    partition.Alias = child.Alias;
                }
            }
            return disks;
        }

        /// <summary>
        /// Same write-back as the list overload, for a single row. A row with no Data yields null,
        /// and the explicit cast throws InvalidCastException if Data is not a Disk.
        /// </summary>
        public static Disk Update(DeviceInfo info)
        {
            if (info.Data == null)
            {
                return null;
            }
            Disk disk = (Disk)info.Data;
            disk.Checked = info.Checked;
            if (info.Alias.IsValid())
            {
                //如果此时传入设备为磁盘,则并且设备别名有效则直接赋值
                disk.Alias = info.Alias;
            }
            foreach (var item in info.Items)
            {
                Partition partition = item.Data as Partition;
                partition.Checked = item.Checked;
                partition.Alias = item.Alias;
            }
            return disk;
        }
        /// <summary>
        /// 更新设备的Checked属性
        /// </summary>
        /// <param name="infos"></param>
        /// <returns></returns>
        public static List<Device> UpdateEx(IEnumerable<DeviceInfo> infos)
        {
            // Handles any device kind by dispatching on the runtime type of Data. Disk, Mirror and
            // Raid rows also write back their children and pass their own OpenHandle down to each
            // child partition. Any other Device gets only Checked and Alias.
            List<Device> devices = new List<Device>();
            foreach (var item in infos)
            {
                if (item.Data is Disk)
                {
                    Disk disk = item.Data as Disk;
                    disk.Checked = item.Checked;
                    if (item.Alias.IsValid())
                    {
                        //如果此时传入设备为磁盘,则并且设备别名有效则直接赋值
                        disk.Alias = item.Alias;
                    }
                    devices.Add(disk);
                    foreach (var child in item.Items)
                    {
                        Partition partition = child.Data as Partition;
                        partition.Checked = child.Checked;
                        // Each child takes the container's handle here, so a partition written
                        // back through this path ends up with its parent's OpenHandle.
                        partition.OpenHandle = disk.OpenHandle;
                        partition.Alias = child.Alias;
                    }
                }
                else if (item.Data is Mirror)
                {
                    Mirror mirror = item.Data as Mirror;
                    mirror.Checked = item.Checked;
                    if (item.Alias.IsValid())
                    {
                        //如果此时传入设备为镜像,并且设备别名有效则直接赋值
                        mirror.Alias = item.Alias;
                    }
                    devices.Add(mirror);
                    foreach (var child in item.Items)
                    {
                        Partition partition = child.Data as Partition;
                        partition.Checked = child.Checked;
                        partition.OpenHandle = mirror.OpenHandle;
                        partition.Alias = child.Alias;
                    }
                }
                else if (item.Data is Raid)
                {
                    Raid raid = item.Data as Raid;
                    raid.Checked = item.Checked;
                    if (item.Alias.IsValid())
                    {
                        //如果此时传入设备为阵列,并且设备别名有效则直接赋值
                        raid.Alias = item.Alias;
                    }
                    devices.Add(raid);
                    foreach (var child in item.Items)
                    {
                        Partition partition = child.Data as Partition;
                        partition.Checked = child.Checked;
                        partition.OpenHandle = raid.OpenHandle;
                        partition.Alias = child.Alias;
                    }
                }
                else
                {
                    //如果是分区,就没有item.Items了
                    Device device = item.Data as Device;
                    device.Checked = item.Checked;
                    if (item.Alias.IsValid())
                    {
                        //设备别名有效则直接赋值
                        device.Alias = item.Alias;
                    }
                    devices.Add(device);
                }
            }

            return devices;
        }

        /// <summary>
        /// Searches the top-level devices and, for Disk entries only, their direct partitions,
        /// returning the first ID match. Returns null when nothing matches or either argument is
        /// null; partitions of mirrors and RAID sets are not searched.
        /// </summary>
        public static Device GetDeviceFromFilexID(FileX fileX, IEnumerable<Device> devices)
        {
            if ((fileX != null) && (devices != null))
            {
                foreach (Device item in devices)
                {
                    if (item.ID == fileX.ID)
                    {
                        return item;
                    }

                    if (item is Disk)
                    {
                        Disk disk = item as Disk;
                        if (disk.Partitions.IsInvalid() == false)
                        {
                            foreach (var partition in disk.Partitions)
                            {
                                if (partition.ID == fileX.ID)
                                {
                                    return partition;
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Row-based counterpart that checks the children of any container row, one level deep. It
        /// compares the IDs of the Device objects in Data rather than the rows' own ID property.
        /// </summary>
        public static DeviceInfo GetDeviceFromFilexID(FileX fileX, IEnumerable<DeviceInfo> deviceinfos)
        {
            if ((fileX != null) && (deviceinfos != null))
            {
                foreach (DeviceInfo item in deviceinfos)
                {
                    // Every row searched, top-level or child, must hold a Device in Data for this
                    // comparison to read an ID.
                    if ((item.Data as Device).ID == fileX.ID)
                    {
                        return item;
                    }
                    if (item.Items != null)
                    {
                        foreach (DeviceInfo child in item.Items)
                        {
                            if ((child.Data as Device).ID == fileX.ID)
                            {
                                return child;
                            }
                        }
                    }
                }
            }

            return null;
        }
        public static EnumInfo GetFileSystemInfo(FileSystemType type)
        {
            // Maps an enum value to its entry by comparing Enum.GetName with EnumInfo.Name. A
            // value missing from the cached list, such as UnKnown, or one with no name returns
            // null.
            return _GetFileSystemInfos().Where(n => n.Name.Equals(Enum.GetName(typeof(FileSystemType), type))).SingleOrDefault();
        }

        public static FileSystemType GetFileSystemType(EnumInfo info)
        {
            // A null entry maps to the enum's zero value.
            if (info == null)
                return default(FileSystemType);
            // Enum.Parse throws ArgumentException if Name isn't a member name, so info is expected
            // to come from FileSystemInfos or GetFileSystemInfo.
            return (FileSystemType)Enum.Parse(typeof(FileSystemType), info.Name);
        }

        /// <summary>
        /// Builds the tree in three passes: disks with all their partitions, then the case's
        /// partitions attached under their parent disk's row, then mirrors and RAID sets with all
        /// their partitions. For example, a case holding only partitions P1 and P2 of disk D gives
        /// one D row whose Items are exactly P1 and P2, since D is converted without its own
        /// partitions.
        /// </summary>
        public static List<DeviceInfo> GetCaseDevice(Case _case)
        {
            var rows = new List<DeviceInfo>();
            // Disks are selected as Device and cast back to Disk in the loop below.
            var disks = _case.Devices.Where(n => n is Disk).Select(n => n as Device);
            var partitions = _case.Devices.Where(n => n is Partition).Select(n => n as Partition);
            var mirrors = _case.Devices.Where(n => n is Mirror);
            var raids = _case.Devices.Where(n => n is Raid);

            //创建设备的DeviceInfo对象
            foreach (var item in disks)
            {
                // Disks listed in the case get all their partitions as children, whether or not
                // the case also lists those partitions.
                DeviceInfo diskInfo = Convert(item as Disk);
                rows.Add(diskInfo);
            }

            //创建子设备对象
            foreach (var p in partitions)
            {
                //创建分区的DeviceInfo对象
                DeviceInfo partitionInfo = Convert(p);
                //创建设备的DeviceInfo对象
                Disk disk = p.Parent as Disk;
                // Partitions of a mirror or RAID set are listed under that set's own row.
                if (disk == null)
                {
                    continue;
                }
                // Rows are matched by ID, and SingleOrDefault throws if two rows share an ID, so
                // disk IDs are expected to be unique among the rows.
                DeviceInfo diskInfo = rows.Where(d => d.ID == disk.ID).SingleOrDefault();
                if (diskInfo == null)
                {
                    // A disk absent from the case gets a row holding only the partitions the case
                    // lists, not all of its partitions.
                    diskInfo = Convert(disk, isConvertPartition: false);
                    List<DeviceInfo> childrens = new List<DeviceInfo>();
                    diskInfo.Items = childrens;
                    partitionInfo.Parent = diskInfo;
                    childrens.Add(partitionInfo);
                    rows.Add(diskInfo);
                }
                else
                {
                    // A partition already present, as when its disk was in the case and was
                    // converted with all partitions, is skipped, and the row built in the first
                    // pass is kept.
                    var pinfo = diskInfo.Items.Where(d => d.ID == partitionInfo.ID).SingleOrDefault();
                    if (pinfo == null)
                    {
                        // Items can be cast to List here because both ways a disk row reaches this
                        // point, Convert(Disk) and the branch above, store a List<DeviceInfo>.
                        partitionInfo.Parent = diskInfo;
                        (diskInfo.Items as List<DeviceInfo>).Add(partitionInfo);
                    }
                }
            }
            // Mirrors and RAID sets go last with all their partitions, independent of the
            // partitions the case lists, since those were skipped in the loop above.
            foreach (var item in mirrors)
            {
                rows.Add(Convert(item as Mirror, true));
            }
            foreach (var item in raids)
            {
                rows.Add(Convert(item as Raid, true));
            }
            return rows;
        }

        /// <summary>
        /// Collects the Partition objects of each row's direct children, skipping rows whose Items
        /// fails IsValid. Top-level partition rows themselves are not collected.
        /// </summary>
        public static List<Partition> GetCasePartition(IEnumerable<DeviceInfo> items)
        {
            var partitions = new List<Partition>();
            foreach (var item in items)
            {
                if (item.Items.IsValid())
                {
                    foreach (var child in item.Items)
                    {
                        if (child.Data is Partition)
                            partitions.Add(child.Data as Partition);
                    }
                }
            }
            return partitions;
        }
    }
}
