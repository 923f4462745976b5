/*
 * Holds one material row under a history case, filled from a Device. The constructor copies the
 * name, description, size text and file type, and also turns the file type into a display label.
 * The parameterless constructor leaves every property at its default. The DataContract members
 * name what serialization carries, and the Display attributes set each column's width, language
 * key and order.
 */
using System;
using System.Runtime.Serialization;
using GalaSoft.MvvmLight;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 历史案件的检材模型
    /// </summary>
    [Serializable]
    [DataContract]
    public class HistoryMaterialModel : ViewModelBase
    {
        
        public HistoryMaterialModel() { }

        public HistoryMaterialModel(Device device)
        {
            this.Name = device.Name;
            this.Description = device.Discription;
            // Type holds the text label from GetMaterialType, while FileType keeps the raw enum
            // value alongside it.
            this.Type = GetMaterialType(device.FileItemType);
            this.Size = device.SizeDesc;
            this.FileType = device.FileItemType;
        }

        [DataMember(Name = "Name"), Display(Width = 120, Text = "LANGKEY_MingCheng_1", ColumnIndex = 1)]
        public String Name { get; set; }

        [DataMember(Name = "Description"), Display(Width = 140, Text = "LANGKEY_JianCaiMiaoSu_1", ColumnIndex = 2)]
        public String Description { get; set; }

        [DataMember(Name = "Type"), Display(Width = 100, Text = "LANGKEY_JianCaiLeiXing_1", ColumnIndex = 3)]
        public String Type { get; set; }

        [DataMember(Name = "Size"), Display(Width = 100, Text = "LANGKEY_JianCaiDaXiao_1", ColumnIndex = 4)]
        public String Size { get; set; }

        [DataMember(Name = "FileType")]
        public FileItemType FileType { get; set; }

        /// <summary>
        /// 获取检材类型
        /// </summary>
        /// <param name="fileItemType">检材文件类型</param>
        /// <returns>字符串</returns>
        private String GetMaterialType(FileItemType fileItemType)
        {
            String material = String.Empty;

            // Directory and File share one label, and any FileItemType without its own case falls
            // to default and returns String.Empty.
            switch (fileItemType)
            {
                case FileItemType.Device:
                    material = "磁盘";
                    break;

                case FileItemType.Partition:
                    material = "分区";
                    break;

                case FileItemType.Directory:
                case FileItemType.File:
                    material = "单一文件\\文件夹";
                    break;

                case FileItemType.Layer:
                    material = "镜像";
                    break;

                case FileItemType.Array:
                    material = "阵列";
                    break;

                default:
                    break;
            }


            return material;
        }

    }
}
