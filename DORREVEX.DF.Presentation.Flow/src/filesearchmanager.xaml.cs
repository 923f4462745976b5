using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Messaging;
using System.Wpf.Control;
using DORREVEX.DF.Domain;
using DORREVEX.DF.PythonInterface;
using DORREVEX.DF.Utility;
using DORREVEX.XDD.Control;
using DORREVEX.Presentation.Core;
using DORREVEX.DF.Presentation.ViewControl;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 文件检索树刷新消息
    /// </summary>
    public class FileSearchManagerRefreshTreeMessage
    {
        /// <summary>
        /// 创建FileSearchManagerRefreshTreeMessage对象
        /// </summary>
        public FileSearchManagerRefreshTreeMessage() { }
    }
}
