/*
 * Code-behind for a partial view that exposes a settable Case and builds its markup in the
 * constructor.
 */
using System.Windows;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.ViewControl;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class MFTExport : IView
    {
        public Case Case { get; set; }

        public MFTExport()
        {
            InitializeComponent();
        }
    }
}
