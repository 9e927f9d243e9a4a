using VelleNix;
using LORRIRIA.Reports;
using LORRIRIA.Properties;
using LORRIRIA.Reports.Graph;
using MTCommon;
using MTControls;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using WCFInterop;

namespace LORRIRIA.WCF
{
    /// <summary>
    /// Provides remote service connections for applications running remote to the master.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Single)]
    public class MT4RealTimeNotifierService : IMT4RealTimeNotifierService
    {
        #region Fields (3) 

        /// <summary>
        /// Set by the InteropManager constructor. All sessions share these delegates, and every
        /// request calls them.
        /// </summary>
        private static Func<IList<Device>> getNonWirelessDevices;
        private static Func<IList<Device>> getWirelessDevices;

        /// <summary>
        /// With PerSession instancing, each client session gets its own instance, so a login lasts
        /// only for that session. Single concurrency runs that session's calls one at a time, so
        /// these fields need no lock.
        /// </summary>
        bool _isAuthenticated = false;

        string _username = null;
        #endregion Fields 

        #region Properties (2) 

        /// <summary>
        /// Gets or sets the method that gets the online devices list.
        /// </summary>        
        public static Func<IList<Device>> GetOnlineDevices
        {
            get
            {
                return getNonWirelessDevices;
            }

            set
            {
                getNonWirelessDevices = value;
            }
        }

        /// <summary>
        /// Gets or sets the method that gets the offline wireless devices list.
        /// </summary>
        public static Func<IList<Device>> GetOfflineWirelessDevices
        {
            get
            {
                return getWirelessDevices;
            }

            set
            {
                getWirelessDevices = value;
            }
        }
        #endregion Properties 

        #region Methods (4) 

        // Public Methods (4) 

        /// <summary>
        /// Authenticates the supplied username and password to connect and request data.
        /// </summary>
        /// <param name="username">The username to use for access authentication.</param>
        /// <param name="password">The password to use for access authentication.</param>
        public void Authenticate(string username, string password)
        {
            try
            {
                // A rejected login surfaces as UnauthorizedAccessException. It is rethrown as a
                // typed fault so the client receives it as a declared fault. Any other exception
                // passes through unwrapped.
                new DistributorValidator().Validate(username, password);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new FaultException<UnauthorizedAccessException>(ex, ex.Message);
            }
            
            DebugOut.WriteLine(Lex.Authorize, string.Format(CultureInfo.InvariantCulture, Lex.FormatAuthenticated, username));
            // The session becomes authenticated only after Validate returns without throwing.
            _isAuthenticated = true;
            _username = username;
        }

        /// <summary>
        /// Retrieves the latest real-time reading for a supplied serial number.
        /// </summary>
        /// <param name="serial">The serial number of the device to retrieve latest reading for.</param>
        /// <returns>The reading in a <see cref="RealTimeData"/></returns>
        /// <exception cref="FaultException{System.UnauthorizedAccessException}">If the service could not authenticate the user.</exception>
        /// <exception cref="FaultException{DeviceNotFoundException}">If the service cannot find the supplied serial number.</exception>
        /// <exception cref="FaultException{DeviceOfflineException}">If the device was previously connected with the supplied serial number but is no longer connected.</exception>
        /// <exception cref="FaultException{RealTimeNotAvailableException}">If the device with the serial number was found but has not taken a real-time reading.</exception>
        /// <remarks>Note the device may have reset, causing a serial number mismatch.  The master doesn't know about this case.</remarks>
        public RealTimeData RequestLatestReading(string serial)
        {
            // Every request checks the session flag first, so Authenticate must succeed on the
            // same session before any data is returned.
            if (!_isAuthenticated)
            {
                throw new FaultException<UnauthorizedAccessException>(new UnauthorizedAccessException(), WCFRes.NotAuthenticated);
            }

            DebugOut.WriteLine(Lex.Request, string.Format(CultureInfo.InvariantCulture, Lex.FormatRequestSerial, _username, serial));
            // The serial must match exactly, with no case folding or trimming. If several devices
            // match, the first one wins.
            Device device = GetOnlineDevices().FirstOrDefault(a => a.SerialNumber == serial);
            if (device != null)
            {
                Device.ReadingValue reading = device.LastRealTimeValue;
                if (reading != null)
                {
                    List<RealTimeChannelData> channelDataList = new List<RealTimeChannelData>();
                    // Channel i of the reading is paired with device.Channels[i], so Channels must
                    // have at least as many entries as ChannelValues.
                    for (int i = 0; i < reading.ChannelValues.Count; i++)
                    {
                        // Each value is converted into the channel's display unit, which is also
                        // the unit sent with it.
                        double c = DatasetConversionHelper.ConvertSingleReading(reading, device, i, device.Channels[i].DisplayUnit, 0);
                        channelDataList.Add(new RealTimeChannelData(c, reading.ChannelValues[i].Status, device.Channels[i].DisplayUnit));
                    }

                    return new RealTimeData(reading.TimeStamp, device.SerialNumber, channelDataList);
                }
                else
                {
                    throw new FaultException<RealTimeNotAvailableException>(new RealTimeNotAvailableException(), string.Format(CultureInfo.InvariantCulture, WCFRes.NoRealTimeDataFormat, serial));
                }
            }
            else
            {
                // A device that is not online is looked up among the offline wireless devices.
                // Only OFFLINE and COMM_LOST give their own faults; any other status, or no match
                // at all, ends in DeviceNotFound.
                device = GetOfflineWirelessDevices().FirstOrDefault(a => a.SerialNumber == serial);
                if (device != null)
                {
                    switch ((device as MiWiDevice).OnlineStatus)
                    {
                        case enumDeviceOnlineStatus.OFFLINE:
                            throw new FaultException<DeviceOfflineException>(new DeviceOfflineException(), string.Format(CultureInfo.InvariantCulture, WCFRes.OfflineFormat, serial));
                        case enumDeviceOnlineStatus.COMM_LOST:
                            throw new FaultException<CommunicationLostException>(new CommunicationLostException(), string.Format(CultureInfo.InvariantCulture, WCFRes.CommunicationLostFormat, serial));
                    }
                }

                throw new FaultException<DeviceNotFoundException>(new DeviceNotFoundException(string.Format(CultureInfo.InvariantCulture, WCFRes.NotConnectedFormat, serial)));
            }
        }

        /// <summary>
        /// Returns a list of the connected device serial numbers.
        /// </summary>
        /// <returns>An array of connected device serial numbers.</returns>
        /// <exception cref="FaultException{System.UnauthorizedAccessException}">If the service could not authenticate the user.</exception>
        public IList<string> GetConnectedSerialNumbers()
        {
            if (!_isAuthenticated)
            {
                throw new FaultException<UnauthorizedAccessException>(new UnauthorizedAccessException(), WCFRes.NotAuthenticated);
            }

            DebugOut.WriteLine(Lex.Request, string.Format(CultureInfo.InvariantCulture, WCFRes.UserRequestFormat, _username));
            // ToArray returns a snapshot taken at the time of the call, not a live view of the
            // online list.
            return GetOnlineDevices().Select(a => a.SerialNumber).ToArray();
        }

        #endregion Methods 
    }
}
