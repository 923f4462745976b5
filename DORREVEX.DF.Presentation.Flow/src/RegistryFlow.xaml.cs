/*
 * Defines two plain data types: a message object that carries one changed FileX item, and a
 * serializable grid row type. The row type's Display attributes give each column a width, a header
 * text key and a column index.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Docking;

using GalaSoft.MvvmLight.Messaging;
using DORREVEX.DF.Core.Business;
using DORREVEX.DF.Core.Message;
using DORREVEX.DF.Core.Service;
using DORREVEX.DF.Core.Type;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Utility;
using DevExpress.Xpf.Editors;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.Core.UI;


namespace DORREVEX.DF.Presentation.Flow
{
    public class FileXCheckedChangedMessage
    {
        public FileX ChangedItem { get; set; }
    }

    [Serializable]
    [BookmarkName(Text = "LANGKEY_LieBiaoShuaXinLei_03584")]
    public class GridViewClass
    {
        /// <summary>
        /// ColumnIndex values run from 1 to 6 across the six properties, one per property.
        /// </summary>
        [Display(Width = 200, Text = "LANGKEY_MingCheng_03585", ColumnIndex = 1)]
        public string Name { get; set; }
        [Display(Width = 300, Text = "LANGKEY_LeiID_03586", ColumnIndex = 2)]
        public string ClassID { get; set; }
        [Display(Width = 350, Text = "LANGKEY_XianShiWenJianMing_03587", ColumnIndex = 3)]
        public string DisPlay { get; set; }
        /// <summary>
        /// This has no setter and no backing field, so each read returns the current clock time
        /// from DateTime.Now and the value changes between reads. EditTime and AccessTime below
        /// work the same way.
        /// </summary>
        [Display(Width = 300, Text = "LANGKEY_ChuangJianShiJian_03588", ColumnIndex = 4)]
        public DateTime CreateTime
        { get { return DateTime.Now; } }
        [Display(Width = 300, Text = "LANGKEY_XiuGaiShiJian_03589", ColumnIndex = 5)]
        public DateTime EditTime
        { get { return DateTime.Now; } }
        [Display(Width = 300, Text = "LANGKEY_ChuangJianShiJian_03590", ColumnIndex = 6)]
        public DateTime AccessTime
        { get { return DateTime.Now; } }
    }
}
