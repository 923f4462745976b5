/*
 * Code-behind for a user control that only loads its XAML, plus a child selector that lets a
 * hierarchical control read each node's children from the Items collection of an ExtractItem.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DORREVEX.DF.Domain;
using DevExpress.Data.Filtering;
using DORREVEX.DF.Presentation;
using DORREVEX.XDD.Control;
using DORREVEX.DF.PythonInterface;
using DORREVEX.DF.FoundationService.XmlOperation;
using DORREVEX.DF.Domain.ExternalModel;
using DORREVEX.DF.Presentation.ViewModel.Task;
using DevExpress.Xpf.Grid;
using DORREVEX.DF.Domain.Info;
using Microsoft.Win32;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// AutoForensicsCaseInfo.xaml 的交互逻辑
    /// </summary>
    public partial class AutoForensicsCaseInfo : UserControl
    {
        public AutoForensicsCaseInfo()
        {
            InitializeComponent();
        }
    }

    public class AutoForensicsChildNodesSelector : IChildNodesSelector
    {
        public System.Collections.IEnumerable SelectChildren(object item)
        {
            // Each node is expected to be an ExtractItem, and its Items collection is returned as
            // the children to walk.
            return (item as ExtractItem).Items;
        }
    }
}
