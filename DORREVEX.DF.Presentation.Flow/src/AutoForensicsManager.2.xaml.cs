/*
 * Wires the view's code-behind: it loads the XAML content, then subscribes this instance to two
 * messenger messages, one requesting a tree refresh and one requesting a selection, each routed to
 * a handler method of this class.
 */
using System.Windows;
using System.Windows.Media.Animation;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.Domain.DomainController.Core;
using DORREVEX.DF.Domain.DomainController.XDD;
using DORREVEX.DF.Presentation.Core;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.FoundationService.Utils;
using GalaSoft.MvvmLight.Messaging;

namespace DORREVEX.DF.Presentation.Flow
{
    //----------------------------------------------------------------------------------------------------
    /// <summary>
    /// 启动自动化管理节点视图
    /// </summary>
    public partial class AutoForensicsManager
    {
        public AutoForensicsManager()
        {
            // Runs before the subscriptions, so no message can reach a handler before the
            // XAML-defined elements exist.
            InitializeComponent();
            // Registering with this as recipient ties delivery to this view instance.
            Messenger.Default.Register<AutoForensicsManagerRefreshTreeMessage>(this, _DoResourceManagerRefreshTreeMessage);
            Messenger.Default.Register<AutoForensicsManagerSetSelectMessage>(this, _DoAutoForensicsManagerSetSelectMessage);
        }
    }
    //----------------------------------------------------------------------------------------------------
}
