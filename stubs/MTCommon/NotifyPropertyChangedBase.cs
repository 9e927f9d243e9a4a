// Stand-in for the maker's MTCommon library: the property-change base class.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MTCommon
{
    /// <summary>
    /// Base class that raises <see cref="PropertyChanged"/> for the named property.
    /// </summary>
    [Serializable]
    public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
