using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using VelleNix;
using LORRIRIA.Properties;

namespace LORRIRIA.Cloud
{
    /// <summary>
    /// Opens a message in the user's own e-mail program.
    /// </summary>
    public static class ManualEmailHelper
    {
        /// <summary>Opens a message listing the devices that could not be added to the cloud.</summary>
        public static bool SendDeviceErrorsEmail(IEnumerable<Device> devices, out MTError error)
        {
            error = null;
            string body = string.Join("\r\n", devices.Select(d => d.DisplayName));
            try
            {
                Process.Start("mailto:?subject=" + Uri.EscapeDataString(CloudRes.ArmedLoggersWereSkipped) + "&body=" + Uri.EscapeDataString(body));
                return true;
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // No e-mail program is registered for mailto links.
                return false;
            }
            catch (Exception ex)
            {
                error = new MTError(ex);
                return false;
            }
        }
    }
}
