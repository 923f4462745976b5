/*
 * Gives domain objects change notification for data binding; setters such as FileX.Name and IsFlat
 * call OnPropertyChanged to tell bound views.
 */
using System.ComponentModel;

namespace DORREVEX.DF.Domain
{
    /// <summary>
    /// Base of the bindable domain objects.
    /// </summary>
    public class ModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, and the call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
