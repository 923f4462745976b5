/*
 * Hosts one multi-view control for filtered files, forwarding the assigned Case to it and, on data
 * deletion, clearing only its current selection.
 */
using System.Windows;
using System.Windows.Controls;
using DORREVEX.DF.Presentation.ViewControl;
using GalaSoft.MvvmLight.Messaging;
using DORREVEX.DF.Domain;
using System.Wpf.Control;
using DevExpress.Xpf.Grid;
using DORREVEX.Presentation.Core;
using System.Runtime.CompilerServices;
using Global = DORREVEX.DF.Domain.Global;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// FileFilterManager.xaml 的交互逻辑
    /// </summary>
    public partial class FileFilterManager : BaseUserControl, IView
    {
		[MethodImpl(MethodImplOptions.NoInlining)]
		public FileFilterManager()
		{
			InitializeComponent();
		}


        private Case _Case;
        public Case Case
        {
            get { return _Case; }
            set
            {
                _Case = value;
                // The multi-view receives the same Case so it shows data for this case.
                mulitiview.Case = value;
            }
        }

        #region IView 成员
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DeleteDatas()
        {
            // Only the selection is reset; the view's items source is left untouched.
            mulitiview.CurrentSelectedValue = null;
        }
        #endregion
    }
}
