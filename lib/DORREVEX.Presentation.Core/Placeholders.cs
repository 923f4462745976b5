// Namespaces that the screens' files import but use nothing from: one placeholder type each.

namespace DORREVEX.Presentation.Core.Controls
{
    public static class CoreControlsPlaceholder { }
}

namespace DORREVEX.Presentation.Core.Logic
{
    public static class CoreLogicPlaceholder { }
}

namespace DORREVEX.Presentation.Core.ViewModel
{
    public static class CoreViewModelPlaceholder { }
}

namespace DORREVEX.Presentation.Core.Serivce
{
    public static class CoreSerivcePlaceholder { }
}
