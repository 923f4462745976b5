using System.Windows;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.Flow;
using DORREVEX.DF.Presentation.ViewControl;
using GalaSoft.MvvmLight.Threading;

namespace DORREVEX.DF.App
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            DispatcherHelper.Initialize();
            // The bookmark list of the bookmark manager is named by its data type, not by a view type.
            MultiView.ViewFactory = info => info.ViewType == typeof(BookMarkTable) ? new BookMarkManagerGridView() : null;
            base.OnStartup(e);
        }
    }
}
