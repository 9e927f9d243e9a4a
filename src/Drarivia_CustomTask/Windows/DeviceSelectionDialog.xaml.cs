using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using VelleNix;
using LORRIRIA.PrivateLabel;
using LORRIRIA.Properties;

namespace LORRIRIA
{
    /// <summary>
    /// Dialog used to prompt the user for their device model, and possibly its serial or ID
    /// </summary>
    public partial class DeviceSelectionDialog : Window
    {
        private readonly Dictionary<Device.DeviceModel, string> modelDict;
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceSelectionDialog" /> class.
        /// </summary>
        public DeviceSelectionDialog()
        {
            InitializeComponent();

            // The first supported model is preselected, so the list must not be empty, because
            // First() throws on an empty dictionary.
            modelDict = PrivateLabel.PrivateLabel.LabelingInformation.GetSupportedDevicesList();
            elModels.ItemsSource = modelDict;
            Model = modelDict.First().Key;
        }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        internal Device.DeviceModel Model
        {
            // Unboxing a null selection throws, so OK_Click checks SelectedValue for null before
            // reading Model.
            get { return (Device.DeviceModel)elModels.SelectedValue; }
            set { elModels.SelectedValue = value; }
        }

        /// <summary>
        /// Gets a value indicating whether [use serial].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [use serial]; otherwise, <c>false</c>.
        /// </value>
        internal bool UseSerial => cbUseSerial.IsChecked.GetValueOrDefault();

        /// <summary>
        /// Gets the serial.
        /// </summary>
        /// <value>The serial.</value>
        internal string Serial => txtSerial.Text;

        /// <summary>
        /// Gets a value indicating whether [use id].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [use id]; otherwise, <c>false</c>.
        /// </value>
        internal bool UseID => cbUseID.IsChecked.GetValueOrDefault();

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        internal string ID => txtID.Text;

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (elModels.SelectedValue == null)
            {
                MessageBox.Show(Properties.Resources.DeviceModelMustBeSelected, Properties.Resources.SelectModel);
                return;
            }

            // Serials must be all digits: 8 for models numbered 256 and up, 9 below. The tripled
            // braces produce one literal brace pair around the count. For example, a model of 256
            // gives ^[0-9]{8}$.
            Regex re = new Regex($"^[0-9]{{{((int)Model >= 256 ? 8 : 9)}}}$");
            // The serial is checked only when its box is ticked. With the box unticked, any text
            // is accepted.
            if (UseSerial && !re.IsMatch(Serial))
            {
                MessageBox.Show(Properties.Resources.SerialIncorrectFormat, Properties.Resources.InvalidSerialNumber);
                return;
            }

            // Setting DialogResult closes the dialog and makes ShowDialog return true.
            DialogResult = true;
        }
    }
}
