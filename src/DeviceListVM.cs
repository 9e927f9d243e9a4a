/*
 * Holds the device list, the current selection and a set of command view models for a device list
 * view. It raises a property-change notification whenever one of these collections is replaced
 * with a different instance. It also supplies an equality comparer for Device that combines
 * SerialNumber and Name into its hash.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using VelleNix;
using MTCommon;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA
{
    public sealed class DeviceEqualityComparer : IEqualityComparer<Device>
    {
        #region IEqualityComparer<Device> Members

        public bool Equals(Device x, Device y)
        {
            // Equality is delegated entirely to Device.Equals, so x must not be null.
            return x.Equals(y);
        }

        public int GetHashCode(Device obj)
        {
            // The hash XORs the SerialNumber and Name hashes, so two devices hash alike only when
            // the combined value matches.
            return obj.SerialNumber.GetHashCode() ^ obj.Name.GetHashCode();
        }

        #endregion
    }

    public class DeviceListVM : NotifyPropertyChangedBase
    {
        private ObservableCollection<Device> _Devices;
        private ObservableCollection<Device> _SelectedDevices;
        private ObservableCollection<CommandViewModel> _Commands;

        public DeviceListVM(ObservableCollection<Device> devices)
        {
            // The constructor copies the items into a new collection, so later adds or removes on
            // the passed-in collection are not seen here; a null argument makes this constructor
            // throw.
            _Devices = new ObservableCollection<Device>(devices);
            _SelectedDevices = new ObservableCollection<Device>();

            // The handler is attached only to the collection created here. A collection assigned
            // later through SelectedDevices is not subscribed.
            _SelectedDevices.CollectionChanged += _SelectedDevices_CollectionChanged;
        }

        private void _SelectedDevices_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        #region Properties

        public ObservableCollection<Device> Devices
        {
            get { return this._Devices; }
            set
            {
                // The comparison is by reference, so assigning the same instance again raises no
                // notification.
                if (value != this._Devices)
                {
                    this._Devices = value;
                    this.OnPropertyChanged("Devices");
                }
            }
        }

        public ObservableCollection<Device> SelectedDevices
        {
            get { return this._SelectedDevices; }
            set
            {
                if (value != this._SelectedDevices)
                {
                    this._SelectedDevices = value;
                    this.OnPropertyChanged("SelectedDevices");
                }
            }
        }

        public ObservableCollection<CommandViewModel> Commands
        {
            // Nothing in this class assigns _Commands, so it stays null until set through this
            // property.
            get { return this._Commands; }
            set
            {
                if (value != this._Commands)
                {
                    this._Commands = value;
                    this.OnPropertyChanged("Commands");
                }
            }
        }
        #endregion
    }
}
