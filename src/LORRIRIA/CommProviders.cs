using System.Collections.ObjectModel;
using VelleNix.Communications;

namespace LORRIRIA
{
    /// <summary>
    /// The communication interfaces attached to the computer, as the preferences list them.
    /// </summary>
    public static class CommProviders
    {
        public static ObservableCollection<ICOMStreamProvider> Providers
        {
            get { return CommunicationProviderCollection.Instance; }
        }
    }
}
