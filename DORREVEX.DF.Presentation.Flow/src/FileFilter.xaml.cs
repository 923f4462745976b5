/*
 * Relays a progress control's start, stop and exit events to the view's FileSearchViewModel. Each
 * handler calls the matching view model method (Star, Stop or Exit) and writes its boolean result
 * into e.IsContinue, so the answer to whether the step should go on comes from the view model.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using DORREVEX.DF.Domain;
using DORREVEX.DF.PythonInterface;
using DORREVEX.DF.Utility;
using DORREVEX.XDD.Control;
using DORREVEX.Presentation.Core.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    ///文件分析 视图
    /// </summary>  
    public partial class FileSearch : UserControl
    {
        void ProgressControl_OnStar(object sender, ProgressControlEventArgs e)
        {
            e.IsContinue = this.GetViewModel<FileSearchViewModel>().Star();
        }
        void ProgressControl_OnStop(object sender, ProgressControlEventArgs e)
        {
            e.IsContinue = this.GetViewModel<FileSearchViewModel>().Stop();
        }

        void ProgressControl_OnExit(object sender, ProgressControlEventArgs e)
        {
            e.IsContinue = this.GetViewModel<FileSearchViewModel>().Exit();
        }
    }
}
