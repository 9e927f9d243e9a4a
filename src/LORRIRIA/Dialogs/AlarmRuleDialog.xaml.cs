/*
 * Edits an alarm rule object directly through bindings and checks it only on OK. The constructor
 * binds the rule, gives the conditions list the devices and sets the repeat button from the
 * frequency. OK refuses a blank name or a condition without a device, then writes the button back
 * into the frequency.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MTControls;
using VelleNix;
using LORRIRIA.Alarming;

namespace LORRIRIA
{
    /// <summary>
    /// Edits an alarm rule in place: its name, conditions, actions and how often the actions run.
    /// </summary>
    public partial class AlarmRuleDialog : IconlessWindow
    {
        private readonly AlarmRule _rule;

        public AlarmRuleDialog(IEnumerable<Device> devices, AlarmRule rule, bool isEdit)
        {
            InitializeComponent();
            _rule = rule;
            lstConditions.SetDevices(devices);
            DataContext = rule;
            // Only Custom checks the repeat button. Every other frequency shows unchecked and is
            // saved as FirstTime on OK.
            rbRepeat.IsChecked = rule.ActionFrequency == AlarmActionFrequency.Custom;
            if (isEdit)
            {
                Title = rule.Name;
            }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Pushes the focused text box into the rule first, so a name typed without leaving the
            // box is the one checked.
            Helpers.UpdateFocusedTextBox();
            if (string.IsNullOrWhiteSpace(_rule.Name))
            {
                txtName.Focus();
                return;
            }
            if (_rule.AlarmConditions.Any(c => c.ConditionDevice == null)) // a condition is saved by its logger
            {
                lstConditions.Focus();
                return;
            }

            _rule.ActionFrequency = rbRepeat.IsChecked == true ? AlarmActionFrequency.Custom : AlarmActionFrequency.FirstTime;
            // Setting DialogResult closes the dialog and makes ShowDialog return true. After the
            // early returns above, the dialog stays open.
            DialogResult = true;
        }
    }
}
