/*
 * Exposes a MiWi manager's address and revision to the preferences UI and runs firmware upgrades
 * through a command. DoFirmwareUpgrade confirms with the user, lets them pick a file and passes it
 * to FirmwareUpgrade. FirmwareUpgrade loads and checks the image, disables the manager, stops port
 * searching and resets communications. It then runs bkwrk_DoWork on a progress dialog's worker and
 * resumes searching afterwards. currentWorker is the state shared between bkwrk_DoWork and
 * b_ProgressChanged, which turns bootloader progress into percentages.
 */
using System;
using System.ComponentModel;

using MTControls;
using MTControls.Helpers;
using VelleNix.ModelInformation;
using VelleNix.Communications;
using VelleNix;
using LORRIRIA.PrivateLabel;
using VelleNix.Channels;
using System.IO;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Input;

namespace LORRIRIA.PreferenceUI
{
    public class MiWiManagerVM : DeviceProviderVM
    {
        #region Fields

        /// <summary>
        /// Supplies the address, revision and communication stream used below.
        /// </summary>
        private VelleNix.Communications.MiWiManager _manager;
        ICommand _firmwareUpdateCommand;
        /// <summary>
        /// Set only while bkwrk_DoWork runs, so progress callbacks arriving outside a send are
        /// dropped.
        /// </summary>
        BackgroundWorker currentWorker;

        #endregion

        #region Constructor

        internal MiWiManagerVM(VelleNix.Communications.MiWiManager manager)
            : base(manager)
        {
            _manager = manager;

            // Create/assign relay commands
            FirmwareUpdateCommand = new RelayCommand(DoFirmwareUpgrade);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the MAC of the connected MiWi Device
        /// </summary>
        /// <value>
        /// MAC address of the MiWi Device
        /// </value>
        public string MACAddress
        {
            // Read from the manager on every get rather than cached.
            get { return _manager.MyAddress.ToLongString(); }
        }

        /// <summary>
        /// Gets the firmware update command.
        /// </summary>
        /// <value>
        /// The firmware update command.
        /// </value>
        public ICommand FirmwareUpdateCommand
        {
            get { return _firmwareUpdateCommand; }
            private set { _firmwareUpdateCommand = value; }
        }

        /// <summary>
        /// Gets the revision.
        /// </summary>
        /// <value>
        /// The revision.
        /// </value>
        public ModelRevision Revision
        {
            get { return _manager.MyRevision; }
        }
        #endregion

        /// <summary>
        /// Choosing Cancel on the confirmation returns before any file dialog opens. Errors thrown
        /// by FirmwareUpgrade are caught below and shown in a message box, so they never leave the
        /// command.
        /// </summary>
        private void DoFirmwareUpgrade(object parameter)
        {
            // Present a confirmation to the user
            if (MessageBox.Show(Properties.Resources.FirmwareUpgradeMessage,
                Properties.Resources.FirmwareUpgrade, MessageBoxButton.OKCancel,
                MessageBoxImage.Warning) == MessageBoxResult.Cancel)
            {
                return;
            }

            OpenFileDialog ofd = new OpenFileDialog()
                {
                    Title = Properties.Resources.ChooseAFirmwareUpgradeFile,
                    DereferenceLinks = true,
                };

            // Format the filter depending on Advanced mode
            ofd.Filter = Properties.Resources.FirmwareFilesFileFilter + "|*.*";

            // Filter strings alternate description and pattern. The base pair offers every file,
            // and advanced mode appends a second pair for .hex files.
            if (Helpers.IsAdvancedModeEnabled)
            {
                ofd.Filter += "|" + Properties.Resources.HEXFilesFileFilter + "|*.hex";
            }

            // Make the user choose a file for the upgrade
            if (ofd.ShowDialog() == true)
            {
                try
                {
                    // if you are not in advanced mode, you can't use HEX files.
                    if (!Helpers.IsAdvancedModeEnabled && ofd.FileName.EndsWith("hex", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // The *.* filter lets any file be picked, so outside advanced mode this
                        // rejects names ending in hex, in any case. The throw lands in the catch
                        // below.
                        throw new FileFormatException(Properties.ExceptionsRes.UnsupportedFileFormatHEX);
                    }

                    // try to upgrade the firmware
                    FirmwareUpgrade(_manager, ofd.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(String.Format(Properties.Resources.FirmwareErrorFormat, ex.Message),
                        Properties.Resources.FirmwareUpgradeFailed, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        private void FirmwareUpgrade(VelleNix.Communications.MiWiManager m, string fileName)
        {
            VelleNix.Communications.CommStream mStream = m.Stream;
            Bootloader loader = new BootloaderRFC1000(mStream);
            // Loading and the compatibility check run before the manager is disabled. A bad or
            // incompatible file therefore fails while the device is still enabled and searching
            // continues.
            loader.LoadHEX(fileName);
            loader.CheckImageCompatibility(VelleNix.Device.DeviceModel.miWave, (VelleNix.ModelInformation.DeviceProtocols)(-1), m.MyRevision, false);

            // Disable the device as it's being reprogrammed
            m.Enabled = false;

            // Stop searching for devices
            VelleNix.Communications.CommManager.StopCOMSearch();

            m.ResetRFC101A();

            // Let go of the device
            CommManager.Reset();

            // The argument array order, loader then stream, must match the indices bkwrk_DoWork
            // reads. The outcome is judged from pd.Error once the call returns.
            ProgressDialog pd = new ProgressDialog(Properties.Resources.UpdatingFirmwareEllipsis, true);
            pd.RunWorkerThreadShowDialog(bkwrk_DoWork, new object[] { loader, mStream });

            if (pd.Error == null)
            {
                String MiWiString = PrivateLabel.PrivateLabel.LabelingInformation.GetInterfaceLabel("MiWi");
                // The success message names the new revision only when the bootloader reports a
                // supported model.
                if(loader.SupportedModel != null)
                    MessageBox.Show(string.Format(Properties.Resources.FirmwareUpgradeSuccessDetailFormat, MiWiString, loader.SupportedModel.Revision),
                        Properties.Resources.FirmwareUpgradeSuccessTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                else MessageBox.Show(Properties.Resources.FirmwareUpgradeSuccess,
                        Properties.Resources.FirmwareUpgradeSuccessTitle, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show(string.Format(Properties.Resources.FirmwareErrorFormat, pd.Error.Message),
                    Properties.Resources.FirmwareUpgradeFailed, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // Port searching, stopped before the reset, resumes after either the success or the
            // failure message.
            VelleNix.Communications.CommManager.StartCOMSearch();
        }

        #region BackGroudWorker Event Handler

        private void bkwrk_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            currentWorker = worker;
            Bootloader bootloader = (e.Argument as object[])[0] as Bootloader;
            // The same stream FirmwareUpgrade took from m.Stream, cast to the RFC1000 type this
            // send needs.
            RFC1000Stream stream = (e.Argument as object[])[1] as RFC1000Stream;

            try
            {
                // Subscribing before the stream opens means every progress report from SendHEX
                // reaches the worker.
                bootloader.ProgressChanged += new Bootloader.BootloaderProgressChangedEventHandler(b_ProgressChanged);

                // Open a connection to the device
                stream.Open();

                // Make sure wireless settings isn't trying to send stuff
                stream.BlockMiWiSending = true;

                // Wait for things to settle
                System.Threading.Thread.Sleep(250);

                // Send the new firmware up
                bootloader.SendHEX();

                // On success the bootloader becomes the worker's result. An exception instead
                // passes through the finally block to the worker.
                e.Result = bootloader;
            }
            finally
            {
                // Cleanup runs on success and failure alike. The stream is closed and disposed,
                // currentWorker is cleared so late callbacks are ignored, and the handler is
                // removed. Removing a new delegate instance works because delegates with the same
                // target and method compare equal.
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
                currentWorker = null;
                bootloader.ProgressChanged -= new Bootloader.BootloaderProgressChangedEventHandler(b_ProgressChanged);
            }
        }

        private void b_ProgressChanged(int min, int max, int progress)
        {
            BackgroundWorker worker = currentWorker;
            if (worker != null)
            {
                double range = max - min;
                // For example, min 0, max 400 and progress 100 give a range of 400 and 25 percent.
                // The int cast truncates, so progress 1 of 3 reports 33.
                double percent = (progress / range) * 100;

                worker.ReportProgress((int)percent);
            }
        }

        #endregion

    }
}
