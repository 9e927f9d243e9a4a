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
            headerModes = Enum.GetValues(typeof(ViewStateHeaderMode)).Cast<ViewStateHeaderMode>().ToDictionary(a => a, a => a.GetDescription());
            timeFormats = Enum.GetValues(typeof(TimeFormat)).Cast<TimeFormat>().ToDictionary(a => a, a => a.GetDescription());
            themes = Enum.GetNames(typeof(ThemeName)).ToDictionary(a => a, a => a);
            themeAccents = new Dictionary<string, string>();

            InitializeComponent();

            CVM = new CommunicationsPrefsVM();
            IVM = new InteropVM();
            AVM = new AlarmAcknowledgementCommentTemplateVM();
            CloudVM = new CloudVM(new ViewService(this), this);
            EmailTestSettingsVM = new EmailTestNotificationSettingsVM(new ViewService(this));
            comboLanguages.ItemsSource = LocalizationHelpers.SupportedCultures;

            LoadSettings();
        }
    }
}
