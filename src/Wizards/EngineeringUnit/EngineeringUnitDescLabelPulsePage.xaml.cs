/*
 * Wizard page for a pulse unit's description and label, offering a destination-unit list and a
 * bindable interval dictionary. When Tag is a RangeDatasetWizard the page binds to the line at
 * CurrentIndex, and when Tag is a single EngineeringUnitModel it binds to that model. Stepping
 * back from this page moves CurrentIndex back one line.
 */
using ActiproSoftware.Windows.Controls.Wizard;
using VelleNix.Units;
using LORRIRIA.Properties;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace LORRIRIA.Wizards
{
    public partial class EngineeringUnitDescLabelPulsePage : WizardPage
    {
        #region Properties

        /// <summary>
        /// Maps each selectable PulseInterval to its localized display name; Unspecified is not
        /// offered.
        /// </summary>
        private Dictionary<PulseInterval, string> pulseIntervals = new Dictionary<PulseInterval, string>()
        {
            { PulseInterval.Second, Properties.Resources.Second },
            { PulseInterval.Minute, Properties.Resources.Minute },
            { PulseInterval.Hour, Properties.Resources.Hour },
            { PulseInterval.Day, Properties.Resources.Day }
        };
        public Dictionary<PulseInterval, string> PulseIntervals
        {
            get { return pulseIntervals; }
        }

        #endregion

        #region Constructor

        public EngineeringUnitDescLabelPulsePage()
        {
            InitializeComponent();

            // The list mixes a custom-entry string with unit objects, so it is built as
            // List<object> with the custom entry first.
            var tempList = new List<object>();
            tempList.Add(Properties.Resources.CustomParentheses);
            tempList.AddRange(EngineeringUnit.GetCompatibleUnits(UnitType.Pulse).Cast<object>());

            this.comboDestUnit.ItemsSource = tempList;
        }

        #endregion

        private void InitializePage()
        {
            EngineeringUnitModel model = null;
            if (Wizard.Tag is RangeDatasetWizard)
            {
                var wizard = (RangeDatasetWizard)Wizard.Tag;
                // The first line goes back to PickDatasetPage; later lines go back to the creation
                // page, which shows the previous line once OnUnselecting has decremented
                // CurrentIndex.
                if (wizard.CurrentIndex == 0)
                {
                    PreviousPage = Wizard.FindName("PickDatasetPage");
                }
                else
                {
                    PreviousPage = Wizard.FindName("EngineeringUnitCreationPage");
                }
                model = wizard.Lines[wizard.CurrentIndex];
            }
            else if (Wizard.Tag is EngineeringUnitModel)
            {
                model = (EngineeringUnitModel)Wizard.Tag;
            }
            
            // If Tag matches neither type, DataContext becomes null.
            DataContext = model;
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
                if (reverseTraversal)
                {
                    // The decrement stops at zero, so Back from the first line leaves the index
                    // unchanged.
                    if (wizard.CurrentIndex > 0)
                    {
                        wizard.CurrentIndex = wizard.CurrentIndex - 1;
                    }
                }
            }
        }
    }
}
