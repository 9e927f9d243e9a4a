/*
 * Keeps the window's trial lock state and trial title suffix in step with the licensing checks,
 * and supplies small helper classes whose public fields the caller fills before handing one of
 * their methods on as a predicate, callback or event handler. RefreshLockState copies trial expiry
 * into IsLocked and then forces commands, the window and the ribbon to re-evaluate. The device
 * filters judge every candidate against the first selected device. The matchers compare datasets
 * by DatabaseKey, and the unlock handler checks a report password while its dialog closes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.Windows.Markup;
using System.Windows.Shell;
using System.Media;
using System.Xml.Serialization;
using Microsoft.Win32;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Docking.Serialization;
using ActiproSoftware.Windows.Media;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.Reports;
using VelleNix;
using System.Windows.Threading;
using System.Data.SQLite;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Properties;
using System.Drawing.Printing;
using LORRIRIA.Security;
using System.Windows.Forms;
using LORRIRIA.PrivateLabel;
using LORRIRIA.Cloud;
using MT.Cloud.DB.API;
using MT.Cloud.Common.DB.ModelDefs;

namespace LORRIRIA
{   
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        private void RefreshLockState()
        {
            IsLocked = Secure.IsTrialExpired;

            // IsLocked is set first so that the command re-query below sees the new lock state
            // when it re-evaluates each command's availability.
            CommandManager.InvalidateRequerySuggested();
            this.Refresh();
            ribbon.Refresh();
            SetSuffix();
        }

        private void UpdateTrialTitleSuffix()
        {
            // Stays empty when security is disabled or the label is not a trial, so the suffix is
            // cleared in those cases.
            string newTitle = string.Empty;
            string vid = PrivateLabel.PrivateLabel.LabelingInformation.VID;
            string pid = PrivateLabel.PrivateLabel.LabelingInformation.PID;
            if (Secure.IsEnabled)
            {
                //Trial tilte
                if (Auth.Authorise.IsTrial(vid, pid))
                {
                    int days = Auth.Authorise.GetDaysRemaining(vid, pid);
                    string suffix = string.Empty;

                    // With 5 days left the formatted count is shown, with 1 day the single-day
                    // text is used, and 0 or a negative count shows the expired text.
                    if (days > 1)
                    {
                        suffix = string.Format(SecurityRes.TrialDaysRemainingFormat, days);
                    }
                    else if (days > 0)
                    {
                        suffix = SecurityRes.TrialOneDayRemaining;
                    }
                    else
                    {
                        suffix = Properties.Resources.Expired;
                    }

                    newTitle += string.Format(Properties.Resources.TrialVersionTitleFormat, suffix);
                }
            }

            // The suffix is assigned only when the text actually differs.
            if (!TitleSuffix.Equals(newTitle))
            {
                TitleSuffix = newTitle;
            }
        }

        private void RefreshDeviceViewAction()
        {
            RefreshDeviceView();
        }

        private bool IsCurrentReportWindow(ReportWindow val)
        {
            return val.ReportItem == CurrentReport;
        }

        private sealed class UnitTypeMatcher
        {
            public DatasetViewState dsvs;

            internal bool HasSameUnitType(DatasetViewState state)
            {
                // Compares the sensor unit types of the two states' channels; dsvs must be set
                // before this is used as a predicate.
                return state.Channel.SensorUnit.Type == dsvs.Channel.SensorUnit.Type;
            }
        }

        private sealed class ReportWindowFactory
        {
            public ReportWindow window;
            public MainWindow owner;
            public MTReport report;

            internal void CreateReportWindow()
            {
                // The caller sets owner and report, invokes this, and then reads the created
                // window from the field.
                window = owner.CreateWindow(report);
            }
        }

        private sealed class RealtimeDatasetMatcher
        {
            public Dataset ds;

            internal bool MatchesDataset(RealtimeDataset realtime)
            {
                // Matches on the database key rather than on object identity, so a different
                // Dataset instance for the same record still matches.
                return realtime.Dataset.DatabaseKey == ds.DatabaseKey;
            }
        }

        private sealed class ReportUnlockHandler
        {
            public SimplePasswordDialog dlg;
            public bool validPass;
            public MainWindow owner;

            internal void Dialog_Closing(object sender, CancelEventArgs e)
            {
                // Only a confirmed dialog is checked; any other close goes ahead and leaves
                // validPass unchanged.
                if (dlg.DialogResult == true)
                {
                    validPass = owner.CurrentReport.Unlock(dlg.Input);
                    if (validPass)
                    {
                        Secure.WriteToAuditTrail(string.Format(AuditTrailRes.UnlockedReportFormat, owner.CurrentReport.Title));
                        return;
                    }
                    // A wrong password cancels the close, which keeps the dialog open for another
                    // attempt; the caller reads validPass once the dialog has closed.
                    e.Cancel = true;
                    System.Windows.MessageBox.Show(Properties.Resources.IncorrectPassword);
                }
            }
        }

        private sealed class RealtimeDatasetLookup
        {
            public Dataset ds;

            internal bool MatchesDataset(RealtimeDataset realtime)
            {
                return realtime.Dataset.DatabaseKey == ds.DatabaseKey;
            }
        }

        private sealed class StartCompatibilityFilter
        {
            public IList<Device> selected;

            internal bool CanStartTogether(Device device)
            {
                // Every candidate is compared with the first selected device, so selected must
                // hold at least one device.
                if (!selected[0].IsCompatibleWithDevice(device) || !device.IsReady)
                    return false;

                // A device qualifies only if it is idle, not armed, owned by this instance and not
                // already reading in real time.
                return !device.IsRunning && !device.IsArmed && device.IsMine() && !device.IsRealtimeReading;
            }
        }

        private sealed class RealtimeCompatibilityFilter
        {
            public IList<Device> selected;

            internal bool CanStartRealtimeTogether(Device device)
            {
                if (!selected[0].IsCompatibleWithDevice(device) || !device.IsReady)
                    return false;

                if (device.Features.RealTime.SupportsRealTime && !device.IsRealtimeReading)
                {
                    // Wireless devices must be owned and idle; non-wireless devices skip that
                    // check.
                    if (!device.Features.IsWireless || (device.IsMine() && !device.IsRunning && !device.IsArmed))
                    {
                        // A running device still qualifies if it needs no stop on download, reads
                        // at 2 s or slower and has wrap disabled. For example, it is rejected at a
                        // 1 s rate and accepted at 5 s.
                        return (!device.IsRunning && !device.IsArmed)
                            || (!device.Features.RequiresStopOnDownload && device.ReadingRate.Seconds >= 2 && !device.IsWrapEnabled);
                    }
                }
                return false;
            }
        }

        private sealed class LoggerRemovalHandler
        {
            public MainWindow owner;
            public Device device;

            internal void RemoveLogger()
            {
                owner.Device_LoggerRemoved(device);
            }

            internal void UpdateCloudState()
            {
                DebugOut.WriteLine("", "", device.SerialNumber);
                MT4Api manager = CloudManager.Manager;
                // Reports the removed logger to the cloud manager as disconnected.
                manager.SetLoggerState(device, LoggerStates.Disconnected);
            }

            internal bool IsSameDevice(Device other)
            {
                // Identity is decided by Device.Equals, so the match follows whatever equality
                // that class defines.
                return other.Equals(device);
            }
        }
    }
}
