using System.Windows;

namespace DORREVEX.DF.App
{
    public partial class App : Application
    {
    }
}
