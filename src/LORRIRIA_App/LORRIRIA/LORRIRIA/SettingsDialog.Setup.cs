/*
 * Builds the settings dialog. The lookup tables for the header-mode, time-format and theme choices
 * are filled before InitializeComponent. The view models and the language list are set after it,
 * and the saved settings are loaded last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ActiproSoftware.Windows.Themes;
using MTCommon.Extensions;
using LORRIRIA.Helper_Classes;
using LORRIRIA.PreferenceUI;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA
{
    public partial class SettingsDialog
    {
        public SettingsDialog()
        {
            headerModes = new Dictionary<ViewStateHeaderMode, string> // in the enum's order: the box is bound by place
            {
                { ViewStateHeaderMode.SerialNumber, Properties.Resources.SerialNumber },
                { ViewStateHeaderMode.DeviceName, Properties.Resources.DeviceName },
                { ViewStateHeaderMode.DeviceID, Properties.Resources.DeviceID },
            };
            // The 24-hour choice shows today at 13:00 formatted as "(13:00)", an hour that reads
            // differently on 12- and 24-hour clocks.
            timeFormats = new Dictionary<TimeFormat, string>
            {
                { TimeFormat.System, Properties.OptionsRes.UseSystemSettings },
                { TimeFormat.Force24Hour, string.Format(Properties.OptionsRes.Force24HourFormat, DateTime.Today.AddHours(13).ToString("(HH:mm)")) },
            };
            // The empty key comes first, and every theme name after it maps to itself.
            themes = new[] { string.Empty }.Concat(Enum.GetNames(typeof(ThemeName))).ToDictionary(a => a, a => a.Length == 0 ? Properties.OptionsRes.UseSystemTheme : a); // none: the Windows theme, as saving it means
            themeAccents = new Dictionary<string, string>();

            InitializeComponent();

            CVM = new CommunicationsPrefsVM();
            IVM = new InteropVM();
            AVM = new AlarmAcknowledgementCommentTemplateVM();
            // The cloud and email test view models each get their own ViewService over this
            // dialog.
            CloudVM = new CloudVM(new ViewService(this), this);
            EmailTestSettingsVM = new EmailTestNotificationSettingsVM(new ViewService(this));
            comboLanguages.ItemsSource = LocalizationHelpers.SupportedCultures;

            LoadSettings();
        }
    }
}
