/*
 * Defines the contract that a settings page implements to load, detect changes in, save and copy
 * its configuration.
 */
namespace DORREVEX.DF.Presentation.Flow
{
    public interface ISystemSet
    {
        object Clone();

        bool IsChanged();

        void Load(SystemConfig config);

        SystemConfig Save(SystemConfig config, out bool reboot);
    }

    public interface ISystemSetView
    {
        SystemSetItemType GetSetType();
    }
}
