using System.Windows;
using System.Windows.Controls;
using DORREVEX.Presentation.Core;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.XDD.Control;
using DORREVEX.DF.Presentation.ViewControl;
using GalaSoft.MvvmLight.Messaging;
using DORREVEX.DF.Presentation.DomainRelay;
using GalaSoft.MvvmLight.Command;
using System.Windows.Threading;


namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// PolicyManager.xaml 的交互逻辑
    /// </summary>
    public partial class PolicyManager
    {
       
    }
}
