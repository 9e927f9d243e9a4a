using VelleNix;
using System.Collections;

namespace LORRIRIA.PrivateLabel
{
    /// <summary>
    /// The private label for Drarivia.
    /// </summary>
    public sealed class DrariviaPrivateLabelInfo : PrivateLabelInfo
    {
        private static readonly DrariviaPrivateLabelInfo instance;

        /// <summary>
        /// Having a static constructor means the single instance is created when the class is first
        /// used, and the runtime makes that creation run only once even across threads.
        /// </summary>
        static DrariviaPrivateLabelInfo()
        {
            instance = new DrariviaPrivateLabelInfo();
        }

        /// <summary>
        /// Gets the instance of the singleton class.
        /// </summary>
        public static DrariviaPrivateLabelInfo Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// The exe name for this private label.
        /// </summary>
        public override string ExeName
        {
            get
            {
                return "VelleNix4 Drarivia";
            }
        }

        /// <summary>
        /// Gets the company code associated with this private label.
        /// </summary>
        public override string CompanyCode
        {
            get
            {
                return "drarivia";
            }
        }

        /// <summary>
        /// Populates the device labeling dictionary.
        /// </summary>
        /// <param name="labels">The label dictionary to be populated.</param>
        protected override void PopulateDeviceLabeling(IDictionary labels)
        {
            // IDictionary.Add throws on a duplicate key, so each device model may be added only
            // once here. Both models below get the same fixed name.
            labels.Add(Device.DeviceModel.T4ICe, new DeviceLabelingInfo("Instrumentation Cart", dev => { dev.SetName("Instrumentation Cart"); return true; }));
            labels.Add(Device.DeviceModel.EL_USB_DP300, new DeviceLabelingInfo("Instrumentation Cart", dev => { dev.SetName("Instrumentation Cart"); return true; }));
        }
    }
}
