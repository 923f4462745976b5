// Stand-in for the DevExpress WPF suite: DevExpress.Utils.
namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }
}
