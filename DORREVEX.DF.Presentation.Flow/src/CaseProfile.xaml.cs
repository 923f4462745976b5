/*
 * Wraps each assigned Case in a new CaseProfileViewModel and makes it the control's DataContext,
 * so every assignment rebinds the view, while the getter returns the stored case unchanged.
 */
using System.Windows.Controls;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// CaseProfile.xaml 的交互逻辑
    /// </summary>
    public partial class CaseProfile : UserControl
    {
        public CaseProfile()
        {
            InitializeComponent();
        }


        private Case _Case;
        public Case Case 
        {
            get
            {
                return this._Case;
            }

            set
            {
                this._Case = value;
                CaseProfileViewModel vm = new CaseProfileViewModel(this._Case);
                this.DataContext = vm;
            }

        }

    }



}
