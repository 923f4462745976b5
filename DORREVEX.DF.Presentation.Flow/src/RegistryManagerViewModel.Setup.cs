using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.ViewControl;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class RegistryManagerViewModel
    {
        public RegistryManagerViewModel(Case @case)
            : base(@case)
        {
        }

        /// <summary>
        /// The keys and values of the selected key go to the window's registry container.
        /// </summary>
        protected override void InitializeMultiViews()
        {
            MultiViews.Add(new MultiViewInfo { LinkedKey = ModuleLinkedToken.Registry, ModuleKey = ModuleContainerToken.Registry, ViewType = typeof(RegistryManagerGridView) });
        }
    }
}
