/*
 * Edits application settings and preferences in one modal window. LoadSettings copies stored
 * values into controls, working collections and the view models CVM, IVM, CloudVM and
 * EmailTestSettingsVM, so those must exist before it runs. OK validates the edits and then calls
 * SaveSettings to write everything back. Cancel reloads Settings.Default and CVM. Several handlers
 * (contacts, unit clearing, graph reset, cooling flags, default statistics, layout reset, search
 * interfaces, theme preview) write through at once rather than waiting for OK, so Cancel does not
 * undo them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.WindowsAPICodePack.Dialogs;
using MTCommon.Extensions;
using MTControls;
using MTControls.ViewModels;
using LORRIRIA.Email;
using LORRIRIA.Helper_Classes;
using LORRIRIA.PreferenceUI;
using LORRIRIA.Printing;
using LORRIRIA.Properties;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Statistics;
using LORRIRIA.Reports.Statistics.StatTypes;
using VelleNix;
using VelleNix.Communications;
using ActiproSoftware.Windows.Themes;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for SettingsDialog.xaml
    /// </summary>
    public partial class SettingsDialog : IconlessWindow, ILogin
    {
        /// <summary>
        /// Mapping from HeaderMode enum to user-readable names.
        /// </summary>
        public Dictionary<Reports.DSViewStates.ViewStateHeaderMode, string> HeaderModes { get { return this.headerModes; } }
        private Dictionary<Reports.DSViewStates.ViewStateHeaderMode, string> headerModes;

        public Dictionary<string, string> Themes { get { return this.themes; } }
        private Dictionary<string, string> themes;

        public Dictionary<string, string> ThemeAccents { get { return this.themeAccents; } }
        private Dictionary<string, string> themeAccents;

        /// <summary>
        /// Mapping for TimeFormat enum to user-readable names.
        /// </summary>
        public Dictionary<TimeFormat, string> TimeFormats { get { return this.timeFormats; } }
        private Dictionary<TimeFormat, string> timeFormats;

        /// <summary>
        /// Set by txtPrefDir_TextChanged when the typed folder differs from the stored PrefDir.
        /// When true, btnOK_Click validates the folder and takes the save-and-shut-down path
        /// instead of the normal save.
        /// </summary>
        private bool showPrefWarning = false;

        /// <summary>
        /// Working copy built from clones of Preferences.Units. Edits reach Preferences only in
        /// SaveSettings or btnClearUnits_Click.
        /// </summary>
        private ObservableCollection<UnitItem> units;

        /// <summary>
        /// Deep copy bound to lstContacts. The add, remove and edit handlers push a fresh deep copy
        /// to Preferences.Contacts immediately, not on OK.
        /// </summary>
        private ObservableCollection<Contact> contacts;

        public CommunicationsPrefsVM CVM { get; private set; }

        public InteropVM IVM { get; private set; }

        public AlarmAcknowledgementCommentTemplateVM AVM { get; private set; }

        public CloudVM CloudVM { get; private set; }

        public EmailTestNotificationSettingsVM EmailTestSettingsVM { get; private set; }

        public PrintSettingsViewModel GraphPrintSettingsVM { get; private set; }
        public PrintSettingsViewModel GridPrintSettingsVM { get; private set; }
        public PrintSettingsViewModel StatisticsPrintSettingsVM { get; private set; }
        /// <summary>
        /// Copied from Preferences.PrintSettings in LoadSettings and written back in SaveSettings.
        /// </summary>
        public Boolean ShowLegend { get; set; }

        /// <summary>
        /// Loads the current application settings.
        /// </summary>
        private void LoadSettings()
        {
            // Cloning keeps unsaved unit edits away from the objects held by Preferences.Units.
            tabUnits.DataContext = units = new ObservableCollection<UnitItem>(Preferences.Units.Select(u => u.Clone()));
            lstContacts.ItemsSource = contacts = Preferences.Contacts.DeepCopy();

            txtPrefDir.Text = Settings.Default.PrefDir;
            txtAlarmLogDir.Text = Settings.Default.AlarmLogDir;

            comboTheme.SelectedValue = Settings.Default.CurrentThemeName;
            comboThemeAccent.SelectedValue = Settings.Default.CurrentThemeAccent;

            var password = Settings.Default.SMTPPassword;
            // PassE marks the stored password as encrypted; when it is false the stored text is
            // shown as is. SaveSettings always re-encrypts and sets PassE, so a plain value is
            // upgraded on the next save.
            if (Settings.Default.PassE)
                password = password.Decrypt();
            txtSMTPPassword.Password = password;
            
            // Load language
            var configCulture = new CultureInfo(Settings.Default.Culture);
            // Matching is by two-letter language only. A stored culture such as en-US therefore
            // selects a supported culture whose two-letter name is "en". With no match the
            // selection falls back to "en".
            var selectedCulture = LocalizationHelpers.SupportedCultures
                .FirstOrDefault(a => a.TwoLetterISOLanguageName.Equals(configCulture.TwoLetterISOLanguageName, StringComparison.InvariantCultureIgnoreCase));
            if (selectedCulture == null)
                selectedCulture = new CultureInfo("en");
            comboLanguages.SelectedValue = selectedCulture;

            CVM.LoadSettings();
            IVM.LoadSettings();
            // SaveSettings copies the password box back into IVM.Key before IVM.SaveChanges, so
            // the box is the source of truth while the dialog is open.
            txtInteropKey.Password = IVM.Key; // shown as dots, as the e-mail password
            CloudVM.LoadSettings();
            EmailTestSettingsVM.LoadSettings();

            var printSettings = Preferences.PrintSettings;
            ShowLegend = printSettings.ShowLegend;
            // The graph view model is built first because the grid and statistics view models
            // reuse its AvailablePageSizes.
            GraphPrintSettingsVM = new PrintSettingsViewModel(printSettings.GetSettings(ReportType.Graph));
            GridPrintSettingsVM = new PrintSettingsViewModel(printSettings.GetSettings(ReportType.Grid), GraphPrintSettingsVM.AvailablePageSizes);
            StatisticsPrintSettingsVM = new PrintSettingsViewModel(printSettings.GetSettings(ReportType.Statistics), GraphPrintSettingsVM.AvailablePageSizes);

            // Assigned after the print view models are created, so bindings pick up these new
            // instances when the context is set.
            DataContext = this;
        }

        /// <summary>
        /// Writes every edited value back, then persists Settings.Default once all settings fields
        /// are assigned. PrefDir is not written here; btnOK_Click sets it before calling this on
        /// the folder-change path.
        /// </summary>
        private void SaveSettings()
        {
            Settings.Default.AlarmLogDir = txtAlarmLogDir.Text;
            // The current password is encrypted on every save, whatever PassE was before.
            Settings.Default.SMTPPassword = txtSMTPPassword.Password.Encrypt();
            Settings.Default.PassE = true;

            // THEMES
            var selectedTheme = comboTheme.SelectedValue?.ToString();
            Settings.Default.CurrentThemeName = selectedTheme;
            // A blank selection stores -1 and clears ThemeManager.CurrentTheme. The accent setting
            // is left unchanged in this case.
            if (string.IsNullOrWhiteSpace(selectedTheme)) // If no theme selected, default to Windows theme
            {
                Settings.Default.CurrentTheme = -1;
                ThemeManager.CurrentTheme = null;
            }
            else
            {
                // Enum.Parse throws if the selected value is not a ThemeName member name.
                var themeName = (ThemeName)Enum.Parse(typeof(ThemeName), selectedTheme);
                var themeAccent = comboThemeAccent.SelectedValue?.ToString();
                Settings.Default.CurrentThemeAccent = themeAccent;
                Settings.Default.CurrentTheme = (int)themeName;
                // Only the two Office2016 themes take the accent, appended directly to the theme
                // name. Other themes ignore it.
                if (themeName == ThemeName.Office2016 || themeName == ThemeName.Office2016Touch)
                    ThemeManager.CurrentTheme = selectedTheme + themeAccent;
                else
                    ThemeManager.CurrentTheme = selectedTheme;
            }

            // UNIT PREFERENCES
            Preferences.Units = units;

            // LANGUAGE
            var selectedCulture = comboLanguages.SelectedValue as CultureInfo;
            // The culture is stored as its LCID. With nothing selected, the previous culture
            // stays.
            if (selectedCulture != null)
                Settings.Default.Culture = selectedCulture.LCID;

            CVM.SaveChanges();

            IVM.Key = txtInteropKey.Password;
            IVM.SaveChanges();

            CloudVM.SaveChanges();

            EmailTestSettingsVM.SaveChanges();

            Preferences.AlarmCommentTemplates = AVM.Items;

            // Page setup
            var printSettings = Preferences.PrintSettings;
            printSettings.ShowLegend = ShowLegend;
            printSettings.UpdateSettings(ReportType.Graph, GraphPrintSettingsVM.GetOptions());
            printSettings.UpdateSettings(ReportType.Grid, GridPrintSettingsVM.GetOptions());
            printSettings.UpdateSettings(ReportType.Statistics, StatisticsPrintSettingsVM.GetOptions());
            // Reassigned so the Preferences setter receives the updated settings object.
            Preferences.PrintSettings = printSettings;

            Settings.Default.Save();


            // Runs after Save, with the persisted alarm log directory.
            RealtimeAlarming.UpdateLogPath(Settings.Default.AlarmLogDir);
        }

        /// <summary>
        /// Called when 'OK' is clicked.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">RoutedEventArgs.</param>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            Helpers.UpdateFocusedTextBox();
            if (!ValidateUnitScales())
                return;

            // Automatic test e-mails require at least one recipient; the dialog stays open
            // otherwise.
            if (EmailTestSettingsVM.IsAutoTestEnabled && !EmailTestSettingsVM.Recipients.Any())
            {
                MessageBox.Show(OptionsRes.NoAutoTestRecipientsSelected, WorkflowsRes.NoRecipientSelected, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            if (showPrefWarning)
            {
                var prefFolder = txtPrefDir.Text;
                // A trailing backslash is added, so "C:\Prefs" is checked and stored as
                // "C:\Prefs\".
                if (!prefFolder.EndsWith(@"\"))
                    prefFolder += @"\";

                try
                {
                    // The result is discarded; the call only tests whether the path is well
                    // formed. A SecurityException gets the permission message, and any other
                    // exception gets the invalid-format message.
                    Path.GetFullPath(prefFolder);
                }
                catch (Exception ex)
                {
                    if (ex is SecurityException)
                    {
                        MessageBox.Show(OptionsRes.NoPreferencesFolderPermission, OptionsRes.InsufficientFolderPermissions, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                    else
                    {
                        MessageBox.Show(OptionsRes.PreferencesFolderInvalidFormat, OptionsRes.InvalidPreferencesFolder, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                }

                // Relative paths such as "Prefs\" pass GetFullPath but are rejected here.
                if (!Path.IsPathRooted(prefFolder))
                {
                    MessageBox.Show(OptionsRes.ThePreferencesFolderMustBeAFullPath, OptionsRes.InvalidPreferencesFolder, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                if (!Directory.Exists(prefFolder))
                {
                    MessageBox.Show(OptionsRes.PreferencesFolderDoesNotExist, OptionsRes.InvalidPreferencesFolder, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                var fileAttributes = File.GetAttributes(prefFolder);
                // Rejects a path that is not a directory or that carries the read-only attribute.
                if ((fileAttributes & FileAttributes.Directory) != FileAttributes.Directory ||
                    (fileAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    MessageBox.Show(OptionsRes.PreferencesFolderNotAFolderOrReadOnly, OptionsRes.InvalidPreferencesFolder, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // Provide warning that program must be restarted for preferences to be changed.
                if (MessageBox.Show(OptionsRes.ConfirmCloseAfterPreferencesFolderChanged, OptionsRes.PreferencesFolderChanged,
                           MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    // On Yes the new folder is stored, everything is saved and the application
                    // shuts down. DialogResult is never set on this path. No returns to the dialog
                    // without saving anything.
                    Settings.Default.PrefDir = prefFolder;
                    SaveSettings();
                    Application.Current.Shutdown();
                }
                else
                {
                    return;
                }
            }

            // Normal path when the preferences folder is unchanged.
            SaveSettings();

            // CloudVM is disposed on both OK and Cancel.
            CloudVM.Dispose();

            // Setting DialogResult to true closes the dialog and reports success to the caller.
            DialogResult = true;
        }

        /// <summary>
        /// Event Handler for the cancel button.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">EventArgs.</param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Reloads the stored settings in case changes were made.
            Settings.Default.Reload();
            // Reload discards in-memory setting changes not yet saved, such as the password
            // written by btnTestEmailSettings_Click. Values already saved by handlers like
            // btnGraphReset_Click remain. DialogResult is not set here.
            CVM.LoadSettings();
            CloudVM.Dispose();
        }

        /// <summary>
        /// Checks only units with ApplyScale set and stops at the first with Min &gt;= Max; for
        /// example, Min 10 and Max 10 fails. It shows that unit's name in the message and returns
        /// false.
        /// </summary>
        private bool ValidateUnitScales()
        {
            foreach (var u in units.Where(a => a.ApplyScale))
            {
                if (u.Min >= u.Max)
                {
                    MessageBox.Show(string.Format(Properties.Resources.InvalidValueRangeMessageFormat, u.Name),
                                    Properties.Resources.InvalidValueRange);
                    return false;
                }
            }

            return true;
        }

        private void listUnitCategories_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clears the selection on every change, so the category list never keeps a highlighted
            // item. The reset raises SelectionChanged once more with no selection.
            listUnitCategories.SelectedIndex = -1;
        }

        private void btnClearUnits_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(OptionsRes.ConfirmClearUnitPreferences, Properties.Resources.AreYouSure, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // The emptied collection is saved to Preferences at once. The grid is then rebound
                // to clones of whatever Preferences.Units now returns.
                units.Clear();
                Preferences.Units = units;
                // Clearing DataContext first forces the tab to rebind even if the new collection
                // compares equal.
                tabUnits.DataContext = null;
                tabUnits.DataContext = units = new ObservableCollection<UnitItem>(Preferences.Units.Select(u => u.Clone()));
            }
        }

        private void AddContact_Click(object sender, RoutedEventArgs e)
        {
            var addDialog = new ContactDialog();
            addDialog.Owner = this;
            if (addDialog.ShowDialog().Value)
            {
                contacts.Add(addDialog.Contact);
                Preferences.Contacts = contacts.DeepCopy();
            }
        }

        private void RemoveContact_Click(object sender, RoutedEventArgs e)
        {
            if (lstContacts.SelectedItems.Count > 0)
            {
                // Remembers the selected index so the item that moves into that position can be
                // selected after removal.
                int temp = lstContacts.SelectedIndex;
                var contactsToRemove = new Contact[lstContacts.SelectedItems.Count];
                // The selection is copied into an array first because removing contacts changes
                // SelectedItems while looping.
                lstContacts.SelectedItems.CopyTo(contactsToRemove, 0);

                if (MessageBox.Show(OptionsRes.ConfirmDeleteContacts, Properties.Resources.AreYouSure, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    foreach (var contact in contactsToRemove)
                    {
                        contacts.Remove(contact);
                    }

                    Preferences.Contacts = contacts.DeepCopy();

                    // Reselects only if the index is still in range. For example, removing the
                    // last of three contacts at index 2 leaves two items and no selection.
                    if (lstContacts.Items.Count > temp)
                        lstContacts.SelectedIndex = temp;
                    lstContacts.Focus();
                }
            }
        }

        private void ContactItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                EditContact();
        }

        private void EditContact_Click(object sender, RoutedEventArgs e)
        {
            EditContact();
        }

        private void EditContact()
        {
            int temp = lstContacts.SelectedIndex;
            if (temp >= 0)
            {
                // The dialog receives the existing contact object from the working list.
                var editDialog = new ContactDialog(contacts[temp]);
                editDialog.Owner = this;
                if (editDialog.ShowDialog().Value)
                {
                    contacts[temp] = editDialog.Contact;
                    lstContacts.Items.Refresh();
                    Preferences.Contacts = contacts.DeepCopy();
                }
                else
                {
                    // On cancel the list is rebuilt from Preferences, dropping any changes the
                    // dialog made to the passed object, and the previous selection is restored.
                    lstContacts.ItemsSource = contacts = Preferences.Contacts.DeepCopy();
                    lstContacts.SelectedIndex = temp;
                }
            }
        }

        private void btnGraphReset_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(OptionsRes.ConfirmResetGraphSettings, Properties.Resources.AreYouSure, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // Each graph setting is reset to the default stored in the settings metadata,
                // parsed from its string form. Save runs at once, so Cancel does not undo the
                // reset.
                Settings.Default.Time24Hour = bool.Parse(Settings.Default.Properties["Time24Hour"].DefaultValue.ToString());
                Settings.Default.TimeUTC = bool.Parse(Settings.Default.Properties["TimeUTC"].DefaultValue.ToString());
                Settings.Default.TimeUTCAbbrev = bool.Parse(Settings.Default.Properties["TimeUTCAbbrev"].DefaultValue.ToString());
                Settings.Default.GraphTitleNamingMethod = int.Parse(Settings.Default.Properties["GraphTitleNamingMethod"].DefaultValue.ToString());
                Settings.Default.GraphNamingInclude = int.Parse(Settings.Default.Properties["GraphNamingInclude"].DefaultValue.ToString());
                // The default colour is stored as a name and converted with Color.FromName.
                Settings.Default.GridBG = Color.FromName(Settings.Default.Properties["GridBG"].DefaultValue.ToString());
                Settings.Default.LineThickness = int.Parse(Settings.Default.Properties["LineThickness"].DefaultValue.ToString());
                Settings.Default.Save();
            }
        }

        private void btnAbout_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new AboutDialog() { Owner = this };

            dlg.ShowDialog();
        }

        private void btnTestEmailSettings_Click(object sender, RoutedEventArgs e)
        {
            // Puts the typed password into the in-memory settings before the test send. It is
            // persisted only by a later Save and discarded by Cancel's Reload.
            Settings.Default.SMTPPassword = txtSMTPPassword.Password.Encrypt();
            Settings.Default.PassE = true;
            
            // The previous cursor is restored in the finally block after both success and failure.
            var oldCursor = Mouse.OverrideCursor;
            
            var dlg = new InputDialog(Properties.Resources.SendEmailToColon, OptionsRes.TestEmail);
            // Cancelling the address prompt aborts before any send.
            if (!dlg.ShowDialog().GetValueOrDefault()) return;

            try
            {
                var recipient = dlg.Input;
                Mouse.OverrideCursor = Cursors.Wait;
                EmailHelper.Send(recipient, OptionsRes.TestEmail,
                                 OptionsRes.SuccessfulEmailSettingsSetupEmailMessage, false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(OptionsRes.TestEmailCouldNotBeSentFormat, ex.GetInnerMessage()),
                    OptionsRes.TestEmailFailed, MessageBoxButton.OK, MessageBoxImage.Error);
                // Returning here means the success message is shown only after Send completes
                // without throwing.
                return;
            }
            finally
            {
                Mouse.OverrideCursor = oldCursor;
            }
            MessageBox.Show(OptionsRes.TestEmailSentSuccessfully);
        }

        private void btnBrowsePrefDir_Click(object sender, RoutedEventArgs e)
        {
            var selectedDir = SelectFolder();
            if (!string.IsNullOrWhiteSpace(selectedDir))
            {
                txtPrefDir.Text = selectedDir;
            }
        }

        private void txtPrefDir_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The comparison ignores trailing backslashes and case, so "C:\Data\" and "c:\data"
            // count as unchanged and the warning stays hidden.
            if (!string.Equals(txtPrefDir.Text.TrimEnd('\\'), Settings.Default.PrefDir.TrimEnd('\\'),
                               StringComparison.InvariantCultureIgnoreCase))
            {
                showPrefWarning = true;
                lblPrefWarning.Visibility = Visibility.Visible;
            }
            else
            {
                showPrefWarning = false;
                lblPrefWarning.Visibility = Visibility.Collapsed;
            }
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Applies the theme named by the selected item's Tag as soon as the selection changes.
            // Parsing throws on a Tag that is not a ThemeName. Cancel does not restore the
            // previous theme.
            ThemeManager.CurrentTheme = Enum.Parse(typeof(ThemeName),
                                                ((sender as ComboBox).
                                                SelectedItem as ComboBoxItem).
                                                Tag.ToString()).ToString();
        }

        private void btnSetDefaultFlags_Click(object sender, RoutedEventArgs e)
        {
            // The dialog edits a deep copy, which replaces Preferences.CoolingFlags only when the
            // dialog returns true. An empty list is seeded with one flag at 50.
            var prefFlags = Preferences.CoolingFlags.DeepCopy();

            if (prefFlags.Flags.Count == 0)
            {
                prefFlags.Flags.Add(new CoolingFlag(CoolingFlagsRes.Flag + " 1", 50));
            }

            var dlg = new CoolingFlagsDialog(prefFlags) { EditingDefault = true };
            if (dlg.ShowDialog().GetValueOrDefault())
            {
                Preferences.CoolingFlags = prefFlags;
            }
        }

        private void btnClearLayout_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(OptionsRes.ConfirmResetScreenLayout, OptionsRes.ConfirmResetLayout,
                                MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // The path is PrefDir concatenated directly with the file name, so it depends on
                // PrefDir ending in a separator.
                if (File.Exists(Preferences.PrefDir + LayoutManager.LayoutFileName))
                {
                    try
                    {
                        File.Delete(Preferences.PrefDir + LayoutManager.LayoutFileName);
                    }
                    catch (Exception ex)
                    {
                        // A failure is reported only if the folder and file still exist
                        // afterwards.
                        if(Directory.Exists(Preferences.PrefDir))
                            if (File.Exists(Preferences.PrefDir + LayoutManager.LayoutFileName))
                                MessageBox.Show(string.Format(Properties.Resources.UnableToResetLayoutFormat,
                                        ex.Message), OptionsRes.UnableToResetLayout,
                                        MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                // Set whether or not a file was found or deleted.
                Preferences.SaveLayoutOnExit = false;
            }
        }

        private void chkInterfaceSelection_Changed(object sender, RoutedEventArgs e)
        {
            // Starts from no interfaces and adds one flag for each allowed search. For example,
            // both settings true enable serial and USB together.
            SearchInterfaces searchInterfaces = 0;
            if (Settings.Default.AllowSerialSearch)
                searchInterfaces |= SearchInterfaces.SerialInterface;
            if (Settings.Default.AllowUSBSearch)
                searchInterfaces |= SearchInterfaces.UsbInterface;

            // Applied immediately. Cancel reloads the settings but does not reapply this value.
            CommManager.EnabledInterfaces = searchInterfaces;
        }

        private void DefaultStats_Click(object sender, RoutedEventArgs e)
        {
            DefaultStatisticsManagementVM dsmvm = new DefaultStatisticsManagementVM();

            ItemManagementDialog idm = new ItemManagementDialog() { DataContext = dsmvm, Owner = this };

            idm.ShowDialog();


            // The items are read back after the management dialog closes, however it was closed,
            // and always saved.
            var items = dsmvm.Items;

            var itemsToSave = items.Select(a => a.Item);

            // The deep copy keeps Preferences from sharing Statistic objects with the dialog's
            // view model.
            Preferences.DefaultStatistics = new ObservableCollection<Statistic>(itemsToSave).DeepCopy();
        }

        public string GetPassword()
        {
            // Login password source for ILogin; ClearPassword empties the same box.
            return txtPassword.Password;
        }

        public void ClearPassword()
        {
            txtPassword.Password = string.Empty;
        }

        /// <summary>
        /// Event Handler for the Browse button under the Alarm Log's File Path.
        /// </summary>
        /// <param name="sender">sender of the event.</param>
        /// <param name="e">RoutedEventArgs.</param>
        private void btnBrowseAlarmLogDir_Click(object sender, RoutedEventArgs e)
        {
            var selectedDir = SelectFolder();
            if (!string.IsNullOrWhiteSpace(selectedDir))
            {
                txtAlarmLogDir.Text = selectedDir;
            }
        }

        /// <summary>
        /// Opens a FolderBrowserDialog, gets user desired directory
        /// and ensures it is not readonly.
        /// </summary>
        /// <returns>User selected directory</returns>
        private string SelectFolder()
        {
            // Reopens the folder browser until a folder without the read-only attribute is chosen.
            // Cancelling returns an empty string, which both browse handlers treat as no change.
            var dlg = new System.Windows.Forms.FolderBrowserDialog();
            dlg.Description = Properties.Resources.SelectFolder;
            dlg.ShowNewFolderButton = true;

            bool sentinel = true;
            string selectedDir = string.Empty;

            do
            {
                // Reset on each pass so only a read-only pick repeats the loop.
                sentinel = true;
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    selectedDir = dlg.SelectedPath;

                    FileAttributes dsFileAttributes = new DirectoryInfo(selectedDir).Attributes;
                    if ((dsFileAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        sentinel = false;
                        MessageBox.Show(OptionsRes.SelectedFolderIsReadOnly);
                    }
                }
                else
                {
                    selectedDir = string.Empty;
                    break;
                }

            } while (!sentinel);

            return selectedDir;
        }
    }
}
