using System.Collections.ObjectModel;
using VelleNix.Communications;

namespace LORRIRIA
{
    /// <summary>
    /// The communication interfaces attached to the computer.
    /// </summary>
    public static class CommunicationProviderCollection
    {
        public static ObservableCollection<ICOMStreamProvider> Instance { get; } = new ObservableCollection<ICOMStreamProvider>();
    }
}
