/*
 * Wraps a device and its reading count for a list in which each entry starts out selected. The
 * update methods swap in a new device or count and raise change notifications so that bound views
 * refresh.
 */
using VelleNix;
using MTCommon;

namespace LORRIRIA.Cloud
{
    public class CloudDeviceVM : NotifyPropertyChangedBase
    {
        private bool _isSelected;
        private Device _device;
        private int _readings;

        public CloudDeviceVM(Device device, int readings)
        {
            _device = device;
            _readings = readings;
            _isSelected = true;
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Setting the value it already holds, for example true on an entry that is already
                // selected, returns here without raising a notification.
                if (Equals(_isSelected, value))
                    return;

                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public string SerialNumber
        {
            get { return _device.SerialNumber; }
        }

        public string ID
        {
            get { return _device.ID; }
        }

        public int Readings
        {
            get { return _readings; }
        }

        public void UpdateDevice(Device device)
        {
            _device = device;
            OnPropertyChanged("SerialNumber");
        }

        public void UpdateReadings(int readings)
        {
            _readings = readings;
            OnPropertyChanged("Readings");
        }
    }
}
