/*
 * Pairs an unsaved report with the save choice shown in a multi-save list, and raises change
 * notifications for both. The starting choice follows the report's last save destination.
 */
using LORRIRIA.Reports;
using MTCommon;

namespace LORRIRIA
{
    /// <summary>
    /// UI model for multi-save.
    /// </summary>
    public class SaveItem : NotifyPropertyChangedBase
    {
        #region Fields

        private MTReport report;
        /// <summary>
        /// This default is always replaced in the constructor.
        /// </summary>
        private SaveDecision decision = SaveDecision.SaveToDB;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="reportItem">The unsaved report.</param>
        public SaveItem(MTReport reportItem)
        {
            this.Report = reportItem;
            // A report last saved to a file defaults to saving to a file. Every other destination
            // defaults to saving to the database.
            switch (reportItem.LastSaveDestination)
            {
                case SaveDestination.File:
                    Decision = SaveDecision.SaveToFile;
                    break;
                default:
                    Decision = SaveDecision.SaveToDB;
                    break;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The report.
        /// </summary>
        public MTReport Report
        {
            get { return report; }
            // The private setter fixes the report after construction; only the decision can
            // change.
            private set
            {
                report = value;
                OnPropertyChanged("Report");
            }
        }

        /// <summary>
        /// Saving decision.
        /// </summary>
        public SaveDecision Decision
        {
            get { return decision; }
            set
            {
                decision = value;
                OnPropertyChanged("Decision");
            }
        }

        #endregion
    }
}
