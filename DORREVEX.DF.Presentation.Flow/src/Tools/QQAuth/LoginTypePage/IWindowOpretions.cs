/*
 * Gives login pages a navigation service and a way to close their window.
 */
using System.Windows.Navigation;

namespace DORREVEX.DF.Presentation.Flow.Tools.QQAuth.LoginTypePage
{
    public interface IWindowOpretions
    {
        NavigationService NavigationService { get; }

        void CloseWindow();
    }
}
