/*
 * Drives a wizard page where a reference-unit range is mapped to an engineering-unit range, either
 * as high/low pairs or as gain and offset. The wizard's Tag picks the mode. A RangeDatasetWizard
 * supplies a list of models, walked one at a time through CurrentIndex. A single
 * EngineeringUnitModel is edited directly. Each time the page is entered it rebinds to the current
 * model and refills the reference-unit list; when it is left, it writes the chosen reference unit
 * back, and on a forward move in list mode it validates and advances CurrentIndex while lines
 * remain.
 */
using ActiproSoftware.Windows.Controls.Wizard;
using VelleNix.Units;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LORRIRIA.Wizards
{
    /// <summary>
    /// Interaction logic for EngineeringUnitCreationPage.xaml
    /// </summary>
    public partial class EngineeringUnitCreationPage : WizardPage
    {
        public EngineeringUnitCreationPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rebinds the page to the model the wizard currently holds; if Tag is neither expected
        /// type, the page is left as it was.
        /// </summary>
        private void InitializePage()
        {
            EngineeringUnitModel model = null;

            // In list mode, Next leads to PickDatasetPage and the model is the line at
            // CurrentIndex.
            if (Wizard.Tag is RangeDatasetWizard)
            {
                var wizard = (RangeDatasetWizard)Wizard.Tag;
                this.NextPage = Wizard.FindName("PickDatasetPage");
                model = wizard.Lines[wizard.CurrentIndex];
            }
            else if (Wizard.Tag is EngineeringUnitModel)
            {
                model = (EngineeringUnitModel)Wizard.Tag;
                this.NextPage = Wizard.FindName("EngineeringUnitDescPortPage");
            }

            // A Tag of any other type leaves model null, and returning here avoids dereferencing
            // model.Unit below.
            if (model == null)
            {
                return;
            }

            DataContext = model;

            // Only one input panel is shown, and ValidateInput checks pnlHighLow's visibility to
            // choose which fields to check, so this choice also picks the validation rules.
            if (model.IsGainOffset)
            {
                this.pnlHighLow.Visibility = System.Windows.Visibility.Collapsed;
                this.pnlGainOffset.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.pnlGainOffset.Visibility = System.Windows.Visibility.Collapsed;
                this.pnlHighLow.Visibility = System.Windows.Visibility.Visible;
            }

            Unit refUnit = model.Unit.ReferenceUnit;

            this.comboRefUnit.ItemsSource = null;

            // The combo offers only units that share the current reference unit's Type.
            var unitlist = Unit.GetUnitsByType(refUnit.Type);

            this.comboRefUnit.ItemsSource = unitlist;

            // Pulse and Stage units hide the reference-unit panel and just take the first list
            // entry; OnUnselecting later writes that selection into ReferenceUnit.
            if (refUnit.Type == UnitType.Pulse || refUnit.Type == UnitType.Stage)
            {
                this.comboRefUnit.SelectedIndex = 0;
                pnlReferenceUnit.Visibility = Visibility.Collapsed;
            }
            else
            {
                pnlReferenceUnit.Visibility = Visibility.Visible;
                // FirstOrDefault yields null when no entry has the same Base, leaving nothing
                // selected, and OnUnselecting then skips the write-back.
                this.comboRefUnit.SelectedItem = unitlist.Where(a => a.Base == refUnit.Base).FirstOrDefault();
            }
        }

        /// <summary>
        /// Runs InitializePage on every entry, so the page picks up CurrentIndex changes made by
        /// the other pages.
        /// </summary>
        protected override void OnSelecting(WizardSelectedPageChangeEventArgs e)
        {
            base.OnSelecting(e);

            InitializePage();
        }

        protected override void OnUnselecting(WizardSelectedPageChangeEventArgs e)
        {
            base.OnUnselecting(e);

            if (!e.Handled)
            {
                // True only when the TraversedForward bit is set, i.e. the user pressed Next.
                bool forwardTraversal = (bool)((e.SelectionFlags & WizardPageSelectionFlags.TraversedForward) == WizardPageSelectionFlags.TraversedForward);

                if (Wizard.Tag is RangeDatasetWizard)
                {
                    var wizard = (RangeDatasetWizard)Wizard.Tag;

                    // In list mode the reference unit is stored on every exit, backward as well as
                    // forward.
                    Unit selectedRef = comboRefUnit.SelectedItem as Unit;

                    if (selectedRef != null)
                    {
                        wizard.Lines[wizard.CurrentIndex].Unit.ReferenceUnit = selectedRef;
                    }

                    if (forwardTraversal)
                    {
                        // Marking the event handled and cancelled keeps the wizard on this page.
                        if (!ValidateInput())
                        {
                            e.Handled = true;
                            e.Cancel = true;
                            return;
                        }
                        else if (wizard.CurrentIndex < wizard.Lines.Count - 1)
                        {
                            // With 3 lines, leaving at index 0 or 1 advances the index, while at
                            // index 2 nothing changes.
                            wizard.CurrentIndex++;
                            return;
                        }
                    }
                }
                else if (Wizard.Tag is EngineeringUnitModel)
                {
                    // Single-model mode writes the reference unit only on forward moves, then lets
                    // ApplyRateConversion rescale the gain for rate units.
                    EngineeringUnitModel model = Wizard.Tag as EngineeringUnitModel;
                    Unit selectedRef = comboRefUnit.SelectedItem as Unit;

                    if (forwardTraversal && selectedRef != null)
                    {
                        model.Unit.ReferenceUnit = selectedRef;
                        model.ApplyRateConversion();
                    }
                }
            }
        }

        /// <summary>
        /// Checks if conditions for data are satisified.
        /// </summary>
        private bool ValidateInput()
        {
            // check the data if the data raise error
            if (pnlHighLow.Visibility == Visibility.Visible)
            {
                // Any binding error on the four high/low boxes blocks the move with a message.
                if (Validation.GetHasError(txtRefUnitLow) || Validation.GetHasError(txtRefUnitHigh) || Validation.GetHasError(txtEngUnitLow) || Validation.GetHasError(txtEngUnitHigh))
                {
                    MessageBox.Show(Properties.WizardRes.OneOrMoreValuesAreInvalid);
                    return false;
                }

                double minRefUnit = txtRefUnitLow.Value.Value;
                double maxRefUnit = txtRefUnitHigh.Value.Value;
                double lowEngUnit = txtEngUnitLow.Value.Value;
                double highEngUnit = txtEngUnitHigh.Value.Value;

                // A zero-width range is rejected, e.g. low 4 and high 4 on either side.
                if (highEngUnit == lowEngUnit || maxRefUnit == minRefUnit)
                {
                    MessageBox.Show(Properties.WizardRes.HighLowCannotBeTheSame);
                    return false;
                }
            }
            else
            {
                // In gain/offset mode a binding error returns false without a message, unlike the
                // high/low branch.
                if (Validation.GetHasError(txtGain) || Validation.GetHasError(txtOffset))
                {
                    return false;
                }

                // A gain of zero is rejected with its own message.
                if (txtGain.Value.Value == 0)
                {
                    MessageBox.Show(Properties.Resources.GainCannotBeZero);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Re-runs the two reference boxes' binding-group validation without pushing values, then
        /// enables Next only if none of the four high/low boxes reports an error.
        /// </summary>
        private void Input_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            txtRefUnitLow.BindingGroup.ValidateWithoutUpdate();
            txtRefUnitHigh.BindingGroup.ValidateWithoutUpdate();

            NextButtonEnabled = Validation.GetHasError(txtRefUnitLow) == false
                     && Validation.GetHasError(txtRefUnitHigh) == false
                     && Validation.GetHasError(txtEngUnitLow) == false
                     && Validation.GetHasError(txtEngUnitHigh) == false;
        }

        /// <summary>
        /// Any validation error disables Next at once; Input_SourceUpdated can enable it again.
        /// </summary>
        private void Input_Error(object sender, ValidationErrorEventArgs e)
        {
            NextButtonEnabled = false;
        }
    }
}
