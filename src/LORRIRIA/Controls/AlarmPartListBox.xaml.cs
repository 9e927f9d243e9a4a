/*
 * A WPF list box that edits the conditions or actions of an alarm rule. It supplies lookup tables
 * and collections for the item templates to bind to, and routed commands that insert a copy after
 * an item or delete it. Selection is suppressed so that rows act as editors, not choices. When
 * ItemsSource is set, devices and email contacts that the items use are merged into the bindable
 * lists. Only SetDevices assigns Devices, and OnItemsSourceChanged reads Devices for condition
 * sources, so SetDevices has to be called first.
 */
using System;
using System.Windows.Controls.Primitives;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Collections;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LORRIRIA.Alarming;
using VelleNix;
using LORRIRIA.Email;
using System.Windows.Media.Media3D;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace LORRIRIA
{
    public partial class AlarmPartListBox : ListBox
    {
        /// <summary>
        /// Maps each threshold kind to its lowercase display text, exposed through ThresholdValues
        /// for binding.
        /// </summary>
        private Dictionary<AlarmRuleThreshold, String> thresholdValues = new Dictionary<AlarmRuleThreshold, string>()
        {
            {AlarmRuleThreshold.Above, Properties.Resources.AboveLowercase},
            {AlarmRuleThreshold.Below, Properties.Resources.BelowLowercase},
            {AlarmRuleThreshold.ChangesBy, Properties.Resources.ChangesByLowercase },
        };

        /// <summary>
        /// Display text for the unit that a threshold interval is counted in, exposed through
        /// ThresholdIntervals.
        /// </summary>
        private Dictionary<AlarmRuleThresholdInterval, String> thresholdIntervals = new Dictionary<AlarmRuleThresholdInterval, string>()
        {
            {AlarmRuleThresholdInterval.Hours, Properties.Resources.HoursLowercase},
            {AlarmRuleThresholdInterval.Minutes, Properties.Resources.MinutesLowercase},
            {AlarmRuleThresholdInterval.Seconds, Properties.Resources.SecondsLowercase },
            {AlarmRuleThresholdInterval.Readings, Properties.Resources.ReadingsLowercase},
        };

        /// <summary>
        /// Actions offered in the action picker; None has no entry, and Popup is kept in its own
        /// table.
        /// </summary>
        private Dictionary<AlarmRuleAction, String> actions = new Dictionary<AlarmRuleAction, string>()
        {
            {AlarmRuleAction.EmailText, Properties.Resources.SendEmailText},
            {AlarmRuleAction.Execute, Properties.Resources.RunProgram},
            {AlarmRuleAction.IgnoreFurtherRules, Properties.Resources.IgnoreFurtherAlarmRules}
        };

        /// <summary>
        /// Holds only the popup action, exposed separately through the Popup property.
        /// </summary>
        private Dictionary<AlarmRuleAction, String> popup = new Dictionary<AlarmRuleAction, string>()
        {
            {AlarmRuleAction.Popup, Properties.Resources.ShowOnScreenNotification}
        };

        /// <summary>
        /// Each control has its own command instances; templates reach them through Add and Remove.
        /// </summary>
        private RoutedCommand addCommand = new RoutedCommand();
        private RoutedCommand removedCommand = new RoutedCommand();

        public AlarmPartListBox()
        {
            InitializeComponent();

            ConditionDevices = new ObservableCollection<ConditionDevice>();
            // The ObservableCollection constructor copies the stored contacts, so adding here does
            // not change Preferences until it is reassigned in cbContacts_SelectionChanged.
            Contacts = new ObservableCollection<Contact>(Preferences.Contacts);

            this.CommandBindings.Add(new CommandBinding(Add, AddCommand_Executed));
            // Only Remove has a CanExecute handler, so Add is always enabled.
            this.CommandBindings.Add(new CommandBinding(Remove, RemoveCommand_Executed, RemoveCommand_CanExecute));
        }

        #region Properties

        public RoutedCommand Add { get { return addCommand; } }
        public RoutedCommand Remove { get { return removedCommand; } }
        public Dictionary<AlarmRuleAction, String> Popup { get { return popup; } }
        /// <summary>
        /// Null until SetDevices runs.
        /// </summary>
        public ObservableCollection<ConditionDevice> Devices { get; set; }
        /// <summary>
        /// Devices that conditions refer to but that are not in Devices, such as ones entered
        /// through the device dialog.
        /// </summary>
        public ObservableCollection<ConditionDevice> ConditionDevices { get; set; }
        public ObservableCollection<Contact> Contacts { get; set; }
        public Dictionary<AlarmRuleThreshold, String> ThresholdValues { get { return thresholdValues; } }
        public Dictionary<AlarmRuleThresholdInterval, String> ThresholdIntervals { get { return thresholdIntervals; } }
        public Dictionary<AlarmRuleAction, String> Actions { get { return actions; } }

        #endregion

        #region Methods

        /// <summary>
        /// Replaces Devices on every call and wraps each kept device. A device is skipped only when
        /// IsMine() is false and COMConnected is true.
        /// </summary>
        public void SetDevices(IEnumerable<Device> devices)
        {
            Devices = new ObservableCollection<ConditionDevice>();
            foreach (var device in devices.Where(a => a.IsMine() || !a.COMConnected))
            {
                Devices.Add(new ConditionDevice(device));
            }
        }

        #endregion

        #region Events
        /// <summary>
        /// The row whose button raised the command is found through the DataContext of the original
        /// source. A basic clone is inserted right after it, so Add on index 2 inserts at index 3.
        /// ItemsSource has to be an IList.
        /// </summary>
        private void AddCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var part = (e.OriginalSource as FrameworkElement).DataContext as IAlarmPart;
            var clone = part.GetBasicClone();

            // A cloned action with no action set becomes an email action, so the new row has a
            // real action.
            if (clone is AlarmAction && ((AlarmAction)clone).Action == AlarmRuleAction.None)
            {
                ((AlarmAction)clone).Action = AlarmRuleAction.EmailText;
            }

            var index = (this.ItemsSource as IList).IndexOf(part);
            (this.ItemsSource as IList).Insert(index + 1, clone);
        }

        /// <summary>
        /// Removal needs at least two items, so the list never becomes empty: with Items.Count of
        /// 1, CanExecute is false. Action rows whose Action is None also cannot be removed.
        /// </summary>
        private void RemoveCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Items.Count > 1;
            var action = (e.OriginalSource as FrameworkElement).DataContext as AlarmAction;
            if (action != null)
            {
                e.CanExecute &= action.Action != AlarmRuleAction.None;
            }
        }

        private void RemoveCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The row is matched by reference in Items and removed at the same index in
            // ItemsSource. This relies on Items listing ItemsSource in the same order, and only
            // the first match is removed.
            var part = (e.OriginalSource as FrameworkElement).DataContext;
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i] == part)
                {
                    (this.ItemsSource as IList).RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Clears every selection instead of keeping it. Rows with no generated container return
        /// null and are skipped. The event is marked handled.
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            for (int i = 0; i < this.Items.Count; i++)
            {
                var item = (this.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem);
                if (item != null)
                {
                    item.IsSelected = false;
                }
            }
            SelectedIndex = -1;

            e.Handled = true;
        }

        private void cbDevices_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changes raised before the control is loaded, such as the first binding, are ignored.
            if (!IsLoaded) { return; }
            var box = sender as ComboBox;
            if (box == null) { return; }
            var condition = box.DataContext as AlarmCondition;
            if (condition == null) { return; }
            
            // "New" is an element looked up by name in the combo's name scope. Picking it opens
            // the device dialog instead of selecting a device.
            if (box.SelectedItem == box.FindName("New"))
            {
                var deviceDialog = new DeviceSelectionDialog();
                deviceDialog.Owner = Window.GetWindow(this);
                ConditionDevice oldCondDevice = null;
                if (condition.ConditionDevice != null)
                {
                    oldCondDevice = condition.ConditionDevice;
                    // Preselects the model of the current device in the dialog.
                    deviceDialog.Model = condition.ConditionDevice.Device.ModelInformation.Model;
                }
                if (deviceDialog.ShowDialog().Value)
                {
                    ConditionDevice newCondDevice;
                    if (deviceDialog.UseSerial)
                    {
                        // Upper-casing with a fixed culture makes the same serial give the same
                        // ConditionDevice for every user locale.
                        newCondDevice = new ConditionDevice(deviceDialog.Model, deviceDialog.Serial.ToUpper(new System.Globalization.CultureInfo("en-US")));
                    }
                    else
                    {
                        newCondDevice = new ConditionDevice(deviceDialog.Model);
                    }

                    if (condition.ConditionDevice == null || !condition.ConditionDevice.Equals(newCondDevice))
                    {
                        // A device is added to ConditionDevices only if neither list already holds
                        // it, which avoids duplicate entries in the combo.
                        if (!Devices.Contains(newCondDevice) && !ConditionDevices.Contains(newCondDevice))
                        {
                            ConditionDevices.Add(newCondDevice);
                        }

                        condition.ConditionDevice = newCondDevice;
                        if (oldCondDevice != null && ConditionDevices.Contains(oldCondDevice))
                        {
                            // The condition was already reassigned, so it no longer counts here.
                            // The old device stays only if another condition of the rule still
                            // refers to it by reference.
                            if (!(this.DataContext as AlarmRule).AlarmConditions.Any(a => a.ConditionDevice == oldCondDevice))
                            {
                                ConditionDevices.Remove(oldCondDevice);
                            }
                        }
                    }

                    condition.ConditionDevice = newCondDevice;
                }
                else if (e.RemovedItems.Count > 0)
                {
                    // When the dialog is cancelled, the device that was selected before "New" is
                    // restored. With no previous device, the combo is cleared.
                    condition.ConditionDevice = e.RemovedItems[0] as ConditionDevice;
                }
                else
                {
                    box.SelectedIndex = -1;
                }
            }
            else if (box.SelectedItem is ConditionDevice && condition.ConditionDevice != (box.SelectedItem as ConditionDevice))
            {
                condition.ConditionDevice = box.SelectedItem as ConditionDevice;
            }

            // Reloads SelectedValue from the bound model so that the combo shows the condition's
            // device rather than the "New" entry.
            var bindingExpression = box.GetBindingExpression(Selector.SelectedValueProperty);
            if (bindingExpression != null)
            {
                bindingExpression.UpdateTarget();
            }
        }

        private void Browse_Click(object sender, RoutedEventArgs e)
        {
            // A Windows Forms dialog limited to .exe, .bat and .lnk files. On OK the path is
            // stored on the action behind the clicked button, and cancelling changes nothing.
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.AutoUpgradeEnabled = true;
            openFileDialog.Filter = Properties.Resources.ExecutablesAndShortcuts + " (*.exe,*.bat,*.lnk) | *.exe;*.bat;*.lnk";
            openFileDialog.Title = Properties.Resources.SelectApplication;
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ((sender as FrameworkElement).DataContext as AlarmAction).ExecutablePath = openFileDialog.FileName;
            }
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            // Each device used by a condition that is in neither Devices nor ConditionDevices is
            // added once. This lets the combo list every device the rule uses, even one that is
            // not present.
            if (this.ItemsSource is IEnumerable<AlarmCondition>)
            {
                foreach (var cond in this.ItemsSource as IEnumerable<AlarmCondition>)
                {
                    if (Devices.Contains(cond.ConditionDevice))
                    {
                        continue;
                    }
                    if (!ConditionDevices.Contains(cond.ConditionDevice))
                    {
                        ConditionDevices.Add(cond.ConditionDevice);
                    }
                }
            }
            else if (this.ItemsSource is IEnumerable<AlarmAction>)
            {
                // Where is evaluated lazily while Contacts grows, so two email actions sharing one
                // missing contact add it only once.
                foreach (var contact in (this.ItemsSource as IEnumerable<AlarmAction>).Where(a => a.Action == AlarmRuleAction.EmailText && !Contacts.Contains(a.Contact)))
                {
                    Contacts.Add(contact.Contact);
                }
            }
        }

        private void cbContacts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var box = sender as ComboBox;
            if (!IsLoaded) { return; }
            if (e.AddedItems.Count > 0)
            {
                // A ComboBoxItem, rather than a Contact, means the static new-contact entry was
                // picked.
                if (e.AddedItems[0] is ComboBoxItem)
                {
                    e.Handled = true;

                    var action = box.DataContext as AlarmAction;
                    if (action == null) { return; }

                    // The previous contact is restored first, or cleared if there was none, so the
                    // action never keeps the placeholder entry.
                    if (e.RemovedItems.Count > 0)
                    {
                        action.Contact = e.RemovedItems[0] as Contact;
                    }
                    else
                    {
                        action.Contact = null;
                    }

                    // Called from the UI thread, Invoke runs the dialog synchronously before the
                    // binding refresh below.
                    this.Dispatcher.Invoke(new Action(() =>
                        {
                            var contactDialog = new ContactDialog();
                            contactDialog.Owner = Window.GetWindow(this);
                            if (contactDialog.ShowDialog().Value)
                            {
                                this.Contacts.Add(contactDialog.Contact);
                                // The whole collection is written back so the new contact
                                // persists.
                                Preferences.Contacts = this.Contacts;
                                // The handler is detached while the contact is assigned, so the
                                // resulting selection change does not run this logic again.
                                box.SelectionChanged -= cbContacts_SelectionChanged;
                                action.Contact = contactDialog.Contact;

                                box.SelectionChanged += cbContacts_SelectionChanged;
                            }
                        }));
                }
            }

            // Reloads SelectedItem from the model so the combo shows the action's contact, not the
            // placeholder.
            var bindingExpression = box.GetBindingExpression(Selector.SelectedItemProperty);
            if (bindingExpression != null)
            {
                bindingExpression.UpdateTarget();
            }
        }
        #endregion
    }
}
