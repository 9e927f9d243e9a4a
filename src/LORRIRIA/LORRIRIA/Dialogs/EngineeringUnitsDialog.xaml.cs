/*
 * Code-behind for a window that edits the user's list of engineering units. The constructor loads
 * a deep copy of the saved preferences into the list box, so edits stay in that working copy until
 * Preferences.UpdateAndSaveEngineeringUnits is called with it. That call comes from auto-import,
 * the wizard, Save, delete, or a Yes answer to the unsaved-changes prompt. A selected unit counts
 * as unsaved when the saved list does not contain it, and switching away or closing then asks to
 * save, discard or cancel. The reference-unit combo drives the destination-unit combo through
 * RepopulateDestinationUnits.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;

using VelleNix;
using VelleNix.Channels;
using VelleNix.Units;
using LORRIRIA.Wizards;
using MTCommon.Extensions;
using System.Windows.Data;

#endregion

namespace LORRIRIA
{
   /// <summary>
   /// Interaction logic for EngineeringUnitsDialog.xaml
   /// </summary>
   public partial class EngineeringUnitsDialog
   {
      /// <summary>
      /// Working copy shown in the list box; discarding changes replaces it with a fresh deep copy,
      /// so always read this field rather than keeping a reference to it.
      /// </summary>
      private ObservableCollection<EngineeringUnit> engineeringUnits = new ObservableCollection<EngineeringUnit>();
      private ObservableCollection<Device> engineeringDevices;
      /// <summary>
      /// The device constructor chains with true; this decides which wizard constructor
      /// btnWizard_Click uses.
      /// </summary>
      private bool allowDeviceSelectionInWizard;

      private EngineeringUnitsDialog(bool allowDeviceSelection)
      {
         this.InitializeComponent();
         this.allowDeviceSelectionInWizard = allowDeviceSelection;

         // Reference units offered: every flow and level unit plus the pulse, state and PSIA
         // instances.
         List<Unit> availableUnits = new List<Unit>();
         availableUnits.AddRange(Unit.GetUnitsByType(UnitType.Flow));
         availableUnits.AddRange(Unit.GetUnitsByType(UnitType.Level));
         availableUnits.Add(Pulse.Instance);
         availableUnits.Add(State.Instance);
         availableUnits.Add(PSIA.Instance);

         this.comboReferenceUnit.ItemsSource = availableUnits;
         // The list box and the field share one deep copy, so edits do not reach
         // Preferences.EngineeringUnits until a save.
         this.lstEngineeringUnits.ItemsSource = this.engineeringUnits = Preferences.EngineeringUnits.DeepCopy();
      }

      public EngineeringUnitsDialog(ObservableCollection<Device> devices)
         : this(true)
      {
         this.engineeringDevices = devices;

         // When AutoImportDeviceUnits is on, channel unit settings are copied into the list and
         // saved before the user edits anything.
         if (Properties.Settings.Default.AutoImportDeviceUnits)
         {
            foreach (Device device in this.engineeringDevices)
            {
               foreach (Channel channel in device.Channels.Where(a => a.HasEngineeringUnits))
               {
                  var unitSettings = channel.EngineeringUnit;
                  // A channel's unit is imported only if it has settings with a description and no
                  // listed unit whose reference unit matches the display unit's type is similar to
                  // it, so reopening the dialog adds no duplicates.
                  if (unitSettings != null && unitSettings.Description != String.Empty && !this.engineeringUnits.Any(a => a.ReferenceUnit != null && a.ReferenceUnit.Type == channel.DisplayUnit.Type && a.IsSimilar(unitSettings)))
                  {
                     // The imported unit is based on the display unit's base and named after the
                     // device serial number.
                     this.engineeringUnits.Add(new EngineeringUnit(channel.DisplayUnit.Base)
                     {
                        Name = device.SerialNumber,
                        Description = unitSettings.Description,
                        Label = unitSettings.Label,
                        Gain = unitSettings.Gain,
                        Offset = unitSettings.Offset
                     });
                  }
               }
            }
            // Saves whenever auto-import is on, even if no unit was added.
            Preferences.UpdateAndSaveEngineeringUnits(this.engineeringUnits);
         }
      }

      private void btnWizard_Click(object sender, RoutedEventArgs e)
      {
         EngineeringUnitsWizard wizard;
         if (this.allowDeviceSelectionInWizard)
            wizard = new EngineeringUnitsWizard(this.engineeringDevices);
         else
            wizard = new EngineeringUnitsWizard();

         wizard.Owner = this;
         wizard.ShowDialog();

         if (wizard.DialogResult.Value)
         {
            IEnumerable<EngineeringUnit> unitsToAdd = null;
            // The wizard's Tag decides what comes back: the advanced model yields all its selected
            // units, the basic model one unit, anything else nothing.
            if (wizard.wizard.Tag is EngineeringUnitModelAdvanced)
               unitsToAdd = (wizard.wizard.Tag as EngineeringUnitModelAdvanced).selectedUnits.Select(a => a.Unit);
            else if (wizard.wizard.Tag is EngineeringUnitModel)
               unitsToAdd = new List<EngineeringUnit>(new EngineeringUnit[]{(wizard.wizard.Tag as EngineeringUnitModel).Unit});

            if (unitsToAdd != null)
            {
               foreach (var newUnit in unitsToAdd)
               {
                  // Units similar to one already listed are skipped; the whole list is then saved.
                  if (!this.engineeringUnits.Any(a => a.IsSimilar(newUnit)))
                  {
                     this.engineeringUnits.Add(newUnit);
                  }
               }

               Preferences.UpdateAndSaveEngineeringUnits(this.engineeringUnits);
            }
         }
      }

      private void SaveUnit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
      {
         e.CanExecute = this.IsUnitValid(this.lstEngineeringUnits.SelectedValue as EngineeringUnit);
      }

      private bool IsUnitValid(EngineeringUnit unit)
      {
         // A unit is savable when the reference high exceeds the low, the engineering ends differ
         // and neither gain is zero; for example reference 0 to 100 with engineering 4 to 4 fails.
         return unit != null && unit.ReferenceUnitScale.High > unit.ReferenceUnitScale.Low
            && unit.EngineeringUnitScale.High != unit.EngineeringUnitScale.Low
            && unit.DisplayGain != 0 && unit.Gain != 0;
      }

      private void DisplayBadDataMessage(EngineeringUnit unit)
      {
         MessageBoxResult result = MessageBox.Show(string.Format(Properties.Resources.UnableToSaveUnitMessageFormat, unit), Properties.Resources.UnableToSave);
      }

      private void AddUnit_Click(object sender, RoutedEventArgs e)
      {
         // The new unit starts on volts with placeholder text and is not saved here, so leaving it
         // raises the unsaved-changes prompt.
         EngineeringUnit newUnit = new EngineeringUnit(VelleNix.Units.Volts.Instance, false) { Description = "Name", Label = "ENG" };
         this.engineeringUnits.Add(newUnit);
         this.lstEngineeringUnits.SelectedValue = newUnit;
         this.RepopulateDestinationUnits();
      }

      private void DeleteUnit_Click(object sender, RoutedEventArgs e)
      {
         if (MessageBox.Show(LORRIRIA.Properties.Resources.ConfirmDeleteSelectedUnitMessage, Properties.Resources.AreYouSure, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
         {
            // Removes the selected unit and saves at once, then selects the last remaining unit,
            // or nothing when the list is empty.
            this.engineeringUnits.Remove(this.lstEngineeringUnits.SelectedValue as EngineeringUnit);
            Preferences.UpdateAndSaveEngineeringUnits(this.engineeringUnits);
            this.lstEngineeringUnits.SelectedValue = this.engineeringUnits.LastOrDefault();
         }
      }

      /// <summary>
      /// Runs before the list box handles the click, so setting e.Handled keeps the previous unit
      /// selected.
      /// </summary>
      private void lstEngineeringUnits_PreviewMouseDown(object sender, MouseButtonEventArgs e)
      {
         // Walks up from the clicked element to its ListBoxItem; a click outside any item leaves
         // newUnitSelected null and skips the prompt.
         ListBoxItem listBoxItem = ((FrameworkElement)e.OriginalSource).GetParent<ListBoxItem>();
         EngineeringUnit newUnitSelected = null;
         if (listBoxItem != null)
            newUnitSelected = listBoxItem.Content as EngineeringUnit;
         EngineeringUnit previousUnitSelected = this.lstEngineeringUnits.SelectedValue as EngineeringUnit;

         // Prompts only when moving to a different item away from a unit the saved list does not
         // contain by equality, meaning a new or edited unit.
         if (newUnitSelected != null && previousUnitSelected != null && newUnitSelected != previousUnitSelected 
            && Preferences.EngineeringUnits.Contains(previousUnitSelected) == false)
         {
            MessageBoxResult dialogResult = MessageBox.Show(LORRIRIA.Properties.Resources.ConfirmSaveChangesUnitMessage, LORRIRIA.Properties.Resources.ConfirmSaveChangesTitle, MessageBoxButton.YesNoCancel);
            switch (dialogResult)
            {
               case MessageBoxResult.Yes:
                  // An invalid unit cannot be saved, so the message is shown and the unit stays
                  // selected.
                  if (!this.IsUnitValid(previousUnitSelected))
                  {
                     this.DisplayBadDataMessage(previousUnitSelected);
                     e.Handled = true;
                     return;
                  }
                  Preferences.UpdateAndSaveEngineeringUnits(this.engineeringUnits);
                  this.lstEngineeringUnits.SelectedValue = newUnitSelected;
                  break;

               case MessageBoxResult.No:
                  // Discarding reloads the whole list from preferences, dropping every unsaved
                  // edit, not only the selected unit's.
                  this.lstEngineeringUnits.ItemsSource = this.engineeringUnits = Preferences.EngineeringUnits.DeepCopy();
                  this.lstEngineeringUnits.SelectedValue = newUnitSelected;
                  break;

               case MessageBoxResult.Cancel:
                  e.Handled = true;
                  break;
            }
         }
      }

      private void Save_Click(object sender, RoutedEventArgs e)
      {
         Preferences.UpdateAndSaveEngineeringUnits(this.engineeringUnits);
         this.lstEngineeringUnits.Items.Refresh();
      }

      private void Window_Closing(object sender, CancelEventArgs e)
      {
         // Same save, discard or cancel rule as switching selection: No lets the window close and
         // drops the working copy, while Cancel or an invalid unit keeps it open.
         EngineeringUnit unitSelected = this.lstEngineeringUnits.SelectedValue as EngineeringUnit;

         if (unitSelected != null && Preferences.EngineeringUnits.Contains(unitSelected) == false)
         {
            MessageBoxResult dialogResult = MessageBox.Show(LORRIRIA.Properties.Resources.ConfirmSaveChangesUnitMessage, LORRIRIA.Properties.Resources.ConfirmSaveChangesTitle, MessageBoxButton.YesNoCancel);
            switch (dialogResult)
            {
               case MessageBoxResult.Yes:
                  if (!this.IsUnitValid(unitSelected))
                  {
                     this.DisplayBadDataMessage(unitSelected);
                     e.Cancel = true;
                     return;
                  }
                  Preferences.UpdateAndSaveEngineeringUnits(this.engineeringUnits);
                  break;

               case MessageBoxResult.Cancel:
                  e.Cancel = true;
                  break;
            }
         }
      }

      private void comboReferenceUnit_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         // Rebuilds only when the destination combo's data context is the selected unit.
         if (this.comboDestUnit.DataContext == this.lstEngineeringUnits.SelectedValue)
         {
            this.RepopulateDestinationUnits();
         }
      }

      private void lstEngineeringUnits_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         this.RepopulateDestinationUnits();
      }

      /// <summary>
      /// Populates the destination units with all available units based on the reference
      /// units destination data
      /// </summary>
      private void RepopulateDestinationUnits()
      {
         // Nothing to list until a reference unit is selected.
         Unit refUnit = this.comboReferenceUnit.SelectedItem as Unit;
         if (refUnit == null)
            return;

         // Need to merge Custom and regular destination units list
         List<object> engUnits = new List<Object>();
         // Index 0 is always the Custom entry, followed by the units compatible with the reference
         // unit's type.
         engUnits.Add(LORRIRIA.Properties.Resources.CustomParentheses);

         IEnumerable<Unit> destUnits = EngineeringUnit.GetCompatibleUnits(refUnit.Type);
         engUnits.AddRange(destUnits.Cast<Object>());

         this.comboDestUnit.ItemsSource = engUnits;

         if (this.comboDestUnit.DataContext != null)
         {
            // If the selected unit was showing Custom, index 0 is selected again so it stays on
            // Custom after the items are replaced.
            if (this.comboDestUnit.DataContext == this.lstEngineeringUnits.SelectedValue && this.comboDestUnit.SelectedItem != null && this.comboDestUnit.SelectedItem.Equals(LORRIRIA.Properties.Resources.CustomParentheses))
            {
               this.comboDestUnit.SelectedIndex = 0;
            }
         }
      }

      private void Input_SourceUpdated(object sender, DataTransferEventArgs e)
      {
         // After a reference low or high value reaches the source, both boxes' binding groups are
         // revalidated without writing back, so the error state on the other box updates too.
         this.txtRefUnitLow.BindingGroup.ValidateWithoutUpdate();
         this.txtRefUnitHigh.BindingGroup.ValidateWithoutUpdate();
      }

      private void UnitScaleInput_SourceUpdated(object sender, DataTransferEventArgs e)
      {
         // Same revalidation for the engineering-scale low and high boxes.
         this.txtEngUnitLow.BindingGroup.ValidateWithoutUpdate();
         this.txtEngUnitHigh.BindingGroup.ValidateWithoutUpdate();
      }
   }
}
