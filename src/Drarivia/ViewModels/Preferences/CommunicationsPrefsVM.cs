/*
 * Presents the communication providers and the USB and serial search switches on the preferences
 * screen. The constructor maps each entry of CommProviders.Providers to a view model through
 * DeviceProviderVMFactory. It then follows that collection's change notifications, so Providers
 * keeps mirroring additions and removals. The search switches read and write
 * CommManager.EnabledInterfaces directly, so a change takes effect at once. SaveChanges copies the
 * current flags into Settings.Default, and LoadSettings rebuilds the flags from those settings.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using VelleNix.Communications;
using MTCommon.Extensions;
using MTControls.Helpers.WeakEventListener;
using LORRIRIA.Properties;

namespace LORRIRIA.PreferenceUI
{
    public class CommunicationsPrefsVM : PrefsVM
    {
        /// <summary>
        /// Kept in a field so the subscription made in the constructor stays referenced for the
        /// life of this view model.
        /// </summary>
        private CollectionChangedWeakEventSource _sourceChanged;

        public CommunicationsPrefsVM()
        {
            Providers = new ObservableCollection<DeviceProviderVM>(CommProviders.Providers.Select(a => DeviceProviderVMFactory.GetVM(a as DeviceProviderBase)));
            
            _sourceChanged = new CollectionChangedWeakEventSource();
            _sourceChanged.CollectionChanged += _sourceChanged_CollectionChanged;
            _sourceChanged.SetEventSource(CommProviders.Providers);
        }

        private ObservableCollection<DeviceProviderVM> _Providers;

        public ObservableCollection<DeviceProviderVM> Providers
        {
            get { return _Providers; }
            private set { _Providers = value; }
        }

        public bool SearchForIP
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        public bool SearchForUSB
        {
            get
            {
                // Tests one bit: with EnabledInterfaces = Serial | USB the AND yields USB and the
                // getter returns true, while with Serial alone it yields 0 and returns false.
                return (CommManager.EnabledInterfaces & SearchInterfaces.USB) == SearchInterfaces.USB;
            }
            set
            {
                if (value)
                    CommManager.EnabledInterfaces = EnumExtensions.Add(CommManager.EnabledInterfaces, SearchInterfaces.USB);
                else
                    CommManager.EnabledInterfaces = EnumExtensions.Remove(CommManager.EnabledInterfaces, SearchInterfaces.USB);
            }
        }
        public bool SearchForSerial
        {
            get
            {
                return (CommManager.EnabledInterfaces & SearchInterfaces.Serial) == SearchInterfaces.Serial;
            }
            set
            {
                if (value)
                    CommManager.EnabledInterfaces = EnumExtensions.Add(CommManager.EnabledInterfaces, SearchInterfaces.Serial);
                else
                    CommManager.EnabledInterfaces = EnumExtensions.Remove(CommManager.EnabledInterfaces, SearchInterfaces.Serial);
            }
        }

        private void _sourceChanged_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Added providers go through the same factory as in the constructor, and OfType skips
            // any item that is not a DeviceProviderBase. A notification with neither NewItems nor
            // OldItems, such as Reset, leaves Providers unchanged.
            if (e.NewItems != null)
                foreach (DeviceProviderBase item in e.NewItems.OfType<DeviceProviderBase>())
                {
                    Providers.Add(DeviceProviderVMFactory.GetVM(item));
                }

            if (e.OldItems != null)
                foreach (DeviceProviderBase item in e.OldItems.OfType<DeviceProviderBase>())
                {
                    // Matches by provider instance, and First throws if no view model wraps the
                    // removed provider.
                    Providers.Remove(Providers.First(a => a.Provider == item));
                }
        }
        public override void SaveChanges()
        {
            // Reads the live CommManager flags, so whatever the switches last set is what gets
            // stored.
            Settings.Default.AllowSerialSearch = SearchForSerial;
            Settings.Default.AllowUSBSearch = SearchForUSB;
            Settings.Default.AllowIPSearch = false;
        }

        public override void LoadSettings()
        {
            // Starts from no flags and assigns the whole mask, so any interface not allowed in
            // settings is switched off; AllowSerialSearch true with AllowUSBSearch false leaves
            // only Serial.
            SearchInterfaces search = 0;
            if (Settings.Default.AllowSerialSearch)
                search |= SearchInterfaces.Serial;
            if (Settings.Default.AllowUSBSearch)
                search |= SearchInterfaces.USB;

            CommManager.EnabledInterfaces = search;
        }
    }
}
