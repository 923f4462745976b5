using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Domain.WechatAuthDataCollection;
using DORREVEX.DF.FoundationService.FileDataService;
using DORREVEX.DF.Presentation.Flow.Analyse;
using DORREVEX.DF.Utility;

namespace DORREVEX.DF.Presentation.Flow {
    /// <summary>
    /// WeChatAuthorization.xaml 的交互逻辑
    /// </summary>
    public partial class WeChatAuthorization : UserControl {
        /// <summary>
        /// Never assigned here, so it stays null.
        /// </summary>
        private WeChatAuthViewModel _vm;

        public WeChatAuthorization() {
            InitializeComponent();

            // Designer check sits after InitializeComponent so the XAML still renders in the
            // designer; any runtime setup added below it is skipped there.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
        }

        /// <summary>
        /// Registered with a null default, so CurrentCase reads null until a case is set or bound.
        /// </summary>
        public static readonly DependencyProperty CurrentCaseProperty =
                                                 DependencyProperty.Register(
                                                     "CurrentCase",
                                                     typeof(Case),
                                                     typeof(WeChatAuthorization),
                                                     new PropertyMetadata(null));

        public Case CurrentCase {
            get {
                return (Case)GetValue(CurrentCaseProperty);
            }
            set {
                SetValue(CurrentCaseProperty, value);
            }
        }
    }
}
