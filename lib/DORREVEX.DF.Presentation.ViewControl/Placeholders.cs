// Namespaces that the screens' files import but use nothing from: one placeholder type each.

namespace DORREVEX.DF.Presentation.ViewControl.ViewModel { public static class ViewModelPlaceholder { } }

namespace DORREVEX.DF.Presentation.ViewControl.Flow { public static class FlowPlaceholder { } }

namespace DORREVEX.DF.Presentation.ViewControl.MessageBox { public static class MessageBoxPlaceholder { } }

namespace DORREVEX.DF.Presentation.ViewControl.MvvmFramework { public static class MvvmFrameworkPlaceholder { } }

namespace DORREVEX.DF.Presentation.ViewControl.Views { public static class ViewsPlaceholder { } }

namespace DORREVEX.DF.Presentation.ViewControl.Extensions { public static class ExtensionsPlaceholder { } }

namespace DORREVEX.DF.Presentation.ViewControl.Helper { public static class HelperPlaceholder { } }

namespace DORREVEX.DF.Presentation.ViewControl.Commands { public static class CommandsPlaceholder { } }

namespace DORREVEX.DF.Presentation.Core { public static class PresentationCorePlaceholder { } }

namespace DORREVEX.DF.Presentation.Panel { public static class PanelPlaceholder { } }

namespace DORREVEX.DF.Presentation.Controls { public static class ControlsPlaceholder { } }

namespace DORREVEX.DF.Presentation.ViewsModels { public static class ViewsModelsPlaceholder { } }

namespace DORREVEX.DF.Presentation.ViewModel.Task { public static class TaskPlaceholder { } }

namespace DORREVEX.DF.Presentation.DomainRelay { public static class DomainRelayPlaceholder { } }

namespace DORREVEX.DF.Presentation.Model { public static class PresentationModelPlaceholder { } }

namespace DORREVEX.XDD.ViewControl { public static class XddViewControlPlaceholder { } }
