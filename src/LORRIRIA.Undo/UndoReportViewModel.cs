/*
 * Holds the report it is built for and exposes Undo and Redo commands whose setters are private,
 * so only this view model can assign them.
 */
using LORRIRIA.Reports;
using System.Windows;
using System.Windows.Input;

namespace LORRIRIA.Undo
{
    public class UndoReportViewModel : MTCommon.NotifyPropertyChangedBase
    {
        #region Fields

        /// <summary>
        /// Report passed in by the constructor; it may be null, since the constructor stores it
        /// without checks.
        /// </summary>
        private MTReport _report;
        private ICommand undo;
        private ICommand redo;

        #endregion //Fields
        #region Constructors

        public UndoReportViewModel(MTReport report)
        {
            this._report = report;
        }
        #endregion

        #region Properties

        public ICommand Undo
        {
            get { return this.undo; }
            private set { this.undo = value; }
        }
        public ICommand Redo
        {
            get { return this.redo; }
            private set { this.redo = value; }
        }
        #endregion //Properties
    }
}
