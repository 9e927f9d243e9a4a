using ActiproSoftware.Windows.Controls.Wizard;
using VelleNix.Units;
using LORRIRIA.Properties;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LORRIRIA.Wizards
{
    /// <summary>
    /// Interaction logic for EngineeringUnitDescLabelPage.xaml
    /// </summary>
    public partial class EngineeringUnitDescLabelPage : WizardPage
    {
        public EngineeringUnitDescLabelPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The first line goes back to the dataset picker. Later lines go back to the creation
        /// page, which then shows the previous line because OnUnselecting decrements the index.
        /// </summary>
        private void InitializePage()
        {
            if (Wizard.Tag is RangeDatasetWizard)
            {
                var wizard = (RangeDatasetWizard)Wizard.Tag;
                if (wizard.CurrentIndex == 0)
                {
                    this.PreviousPage = Wizard.FindName("PickDatasetPage");
                }
                else
                {
                    this.PreviousPage = Wizard.FindName("EngineeringUnitCreationPage");
                }
                var model = wizard.Lines[wizard.CurrentIndex];
                this.DataContext = model;
            }
            else if (Wizard.Tag is EngineeringUnitModel)
            {
                this.DataContext = (EngineeringUnitModel)Wizard.Tag;
            }
        }

        protected override void OnSelecting(WizardSelectedPageChangeEventArgs e)
        {
            base.OnSelecting(e);

            InitializePage();
        }

        protected override void OnUnselecting(WizardSelectedPageChangeEventArgs e)
        {
            base.OnUnselecting(e);

            if (!e.Handled && Wizard.Tag is RangeDatasetWizard)
            {
                bool reverseTraversal = (bool)((e.SelectionFlags & WizardPageSelectionFlags.TraversedReverse) == WizardPageSelectionFlags.TraversedReverse);

                RangeDatasetWizard wizard = (RangeDatasetWizard)Wizard.Tag;

                // Stepping back moves to the previous line so the earlier page edits it. The index
                // never goes below 0.
                if (reverseTraversal)
                {
                    if (wizard.CurrentIndex > 0)
                    {
                        wizard.CurrentIndex = wizard.CurrentIndex - 1;
                    }
                }
            }
        }

        /// <summary>
        /// PreviewTextInput for both text boxes on this page
        /// sums the characters in the desc and label boxes and stops the input if they exceed 10 characters 
        /// TextChnaged doesn't work for this purpose because it is not possible to change the text back to how it was without causing exceptions.
        /// </summary>
        private void EngUnitDescLabel_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The check runs before the new character is added and uses trimmed lengths. At 9
            // characters one more is accepted, making 10, and at 10 input stops. Leading and
            // trailing spaces are not counted.
            int totalCharCount = (txtDesc.Text.Trim().Length + txtLabel.Text.Trim().Length);
            if (totalCharCount >= 10) 
            {
                e.Handled = true;
            }
        }
        
        /// <summary>
        /// Handles the pasting event into the labels
        /// ensures that pasting doesn't go above the 10 character limit
        /// </summary>
        private void ValidatePaste(object sender, DataObjectPastingEventArgs e)
        {
            // if the user is trying to enter more than 10 characters, cancel the paste operation
            string pasteStatementNewText;                                                                                                           // The actual new text that will be injected into the text box
            int  currentCharCount = txtDesc.Text.Trim().Length + txtLabel.Text.Trim().Length;                                                       // Current character count of the two boxes added together
            string pasteStatementInputText = e.DataObject.GetData(DataFormats.Text).ToString();
            // Pasted text skips PreviewTextInput, so it is checked here against the same
            // 10-character total, untrimmed. For example, 6 present plus 4 pasted gives 10 and is
            // allowed, while 6 plus 5 gives 11 and is cancelled.
            if (currentCharCount + (pasteStatementNewText = pasteStatementInputText).Length > 10)                                                    // If the number of characters currently in both boxes added to the number of charachters that are about to be pasted in to either of them is greater than 10 cancel the paste operation.
            {
                e.CancelCommand();
                e.Handled = true;
            }
        }
    }
}
