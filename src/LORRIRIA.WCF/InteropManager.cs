using VelleNix;
using LORRIRIA.Properties;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Security;

namespace LORRIRIA.WCF
{
    /// <summary>
    /// Class that manages the WCF services
    /// </summary>
    public class InteropManager : IDisposable
    {
        #region Fields (6) 

        /// <summary>
        /// Static, so every InteropManager instance shares this delegate, and the last constructor
        /// to run sets it for all of them.
        /// </summary>
        static Func<IList<Device>> getNonWirelessDevices;

        static Func<IList<Device>> getWirelessDevices;

        private MTErrorsVM ErrorVM;

        private ServiceHost httpHost;

        private ServiceHost namedPipeHost;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Constructor for the InteropManager class.
        /// </summary>
        /// <param name="errorVM">Holds errors that occured while trying to open the ports.</param>
        /// <param name="getOnlineDevices">Hooks into the logic to get online devices.</param>
        /// <param name="getOfflineWirelessDevices">Hooks into the logic to get offline wireless devices.</param>
        public InteropManager(MTErrorsVM errorVM, Func<IList<Device>> getOnlineDevices, Func<IList<Device>> getOfflineWirelessDevices)
        {
            ErrorVM = errorVM;
            GetOnlineDevices = getOnlineDevices;
            GetOfflineWirelessDevices = getOfflineWirelessDevices;

            // WCF creates the service class itself, per session and without constructor arguments.
            // The device lookups therefore reach it through its static properties, and they must
            // be set before any host opens.
            MT4RealTimeNotifierService.GetOnlineDevices = GetOnlineDevices;
            MT4RealTimeNotifierService.GetOfflineWirelessDevices = GetOfflineWirelessDevices;
        }

        #endregion Constructors 

        #region Properties (3) 

        /// <summary>
        /// Gets or sets the online device method.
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
        /// Gets or sets the offline wireless device method.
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

        #region Methods (6) 

        // Public Methods (3) 

        /// <summary>
        /// Starts the HTTP service
        /// </summary>
        public void UpdateHTTPService()
        {
            // The old host is closed before a new one is built so that two hosts never claim the
            // same address. This method runs again on every settings change.
            if (httpHost != null)
            {
                DebugOut.WriteLine(Lex.Service, Lex.UpdatingHTTPService);
                CloseService(httpHost);
                httpHost = null;
            }

            // Both the master switch and the HTTP switch must be on. Otherwise the old host stays
            // closed and httpHost stays null.
            if (Settings.Default.InteropEnableMaster && Settings.Default.InteropEnableHTTP)
            {
                Settings settings = Settings.Default;
                // Setting Host on the UriBuilder replaces whatever host the formatted string
                // produced, so InteropHostName always decides the host.
                Uri serviceLocation = new UriBuilder(string.Format(System.Globalization.CultureInfo.InvariantCulture, Lex.HttpLocationFormat, settings.InteropUseHTTPS ? Lex.s : string.Empty, settings.InteropHTTPPort, settings.InteropServiceName)) { Host = settings.InteropHostName }.Uri;
                httpHost = new ServiceHost(typeof(MT4RealTimeNotifierService), serviceLocation);

                // HTTPS uses transport security carrying message credentials. Plain HTTP falls
                // back to message-level security.
                WSHttpBinding httpBinding = new WSHttpBinding(settings.InteropUseHTTPS ? SecurityMode.TransportWithMessageCredential : SecurityMode.Message);

                // Behaviors is keyed by type, so adding a second ServiceMetadataBehavior would
                // throw. A new one is added only when none is present.
                ServiceMetadataBehavior behavior = httpHost.Description.Behaviors.Find<ServiceMetadataBehavior>();
                if (behavior == null)
                {
                    behavior = new ServiceMetadataBehavior();
                    behavior.HttpGetEnabled = !settings.InteropUseHTTPS; // metadata over the scheme the service has a base address for
                    behavior.HttpsGetEnabled = settings.InteropUseHTTPS;
                    behavior.MetadataExporter.PolicyVersion = PolicyVersion.Policy15;
                    httpHost.Description.Behaviors.Add(behavior);
                }

                httpHost.AddServiceEndpoint(typeof(WCFInterop.IMT4RealTimeNotifierService), httpBinding, serviceLocation);

                DebugOut.WriteLine(Lex.Service, Lex.StartedHttpAt + serviceLocation);
                // Open comes last, after the endpoint and behaviors are in place. Any exception
                // here goes to UpdateServices, which records it.
                httpHost.Open();
            }
        }

        /// <summary>
        /// Starts the named pipe service.
        /// </summary>
        public void UpdateNamedPipeService()
        {
            // Same close-then-recreate order as the HTTP service, so the pipe address is free
            // before it is reused.
            if (namedPipeHost != null)
            {
                DebugOut.WriteLine(Lex.Service, Lex.UpdatingNamedPipeService);
                CloseService(namedPipeHost);
                namedPipeHost = null;
            }

            if (Settings.Default.InteropEnableMaster && Settings.Default.InteropEnableNamedPipes)
            {
                Settings settings = Settings.Default;
                Uri serviceLocation = new Uri(string.Format(System.Globalization.CultureInfo.InvariantCulture, Lex.NamedPipeLocationFormat, settings.InteropServiceName));
                namedPipeHost = new ServiceHost(typeof(MT4RealTimeNotifierService), serviceLocation);

                NetNamedPipeBinding namedPipeBinding = new NetNamedPipeBinding();

                namedPipeHost.AddServiceEndpoint(typeof(WCFInterop.IMT4RealTimeNotifierService), namedPipeBinding, serviceLocation);

                DebugOut.WriteLine(Lex.Service, Lex.StartedNamedPipeAt + serviceLocation);
                namedPipeHost.Open();
            }
        }

        /// <summary>
        /// Updates the supported WCF services for this application.
        /// </summary>
        public void UpdateServices()
        {
            // Each service is started in its own try block, so a failure in one still lets the
            // other start.
            try
            {
                UpdateNamedPipeService();
            }
            catch (Exception ex)
            {
                if (VelleNix.Utils.IsCriticalException(ex))
                {
                    throw; // don't catch critical exceptions
                }

                // The host field keeps the host that failed to open, so the next update passes it
                // to CloseService.
                ErrorVM.AddError(new MTError(WCFRes.ProblemStarting, ex, string.Empty, WCFRes.SettingsInvalid));
            }

            try
            {
                UpdateHTTPService();
            }
            catch (Exception ex)
            {
                if (VelleNix.Utils.IsCriticalException(ex))
                {
                    throw; // don't catch critical exceptions
                }

                ErrorVM.AddError(new MTError(WCFRes.ProblemStarting, ex, string.Empty, WCFRes.SettingsInvalid));
            }
        }

        // Private Methods (1) 

        /// <summary>
        /// Closes the service either by aborting the connection or closing the connection 
        /// then disposing of the object.
        /// </summary>
        /// <param name="host">The host to close</param>
        private void CloseService(ServiceHost host)
        {
            // Close on a faulted host throws, so a faulted host is aborted instead. Otherwise
            // Close lets open calls finish.
            if (host.State == CommunicationState.Faulted)
            {
                host.Abort();
            }
            else
            {
                host.Close();
            }
            ((IDisposable)host).Dispose();
        }
        #endregion Methods 
        #region IDisposable Members

        /// <summary>
        /// Cleans any remaining resources held.
        /// </summary>
        public void Dispose()
        {
            // Dispose aborts both hosts instead of closing them, dropping any open sessions at
            // once.
            ServiceHost host = namedPipeHost;
            if (host != null)
            {
                host.Abort();
                ((IDisposable)host).Dispose();
                host = null;
            }

            host = httpHost;
            if (host != null)
            {
                host.Abort();
                ((IDisposable)host).Dispose();
                host = null;
            }
        }

        #endregion IDisposable Members
    }
}
