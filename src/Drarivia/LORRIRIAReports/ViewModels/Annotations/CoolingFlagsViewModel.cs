/*
 * Backs the cooling flags dialog: it exposes the edited collection, commands to append and remove
 * flags, and a check that names are filled in and thresholds strictly fall from first to last. The
 * collection object passed in is edited in place.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using static VelleNix.Device;
using VelleNix.Units;
using MTCommon;
using MTControls;
using MTControls.Helpers;
using LORRIRIA.Properties;

namespace LORRIRIA.Reports
{
    public class CoolingFlagsViewModel : NotifyPropertyChangedBase
    {
        #region fields
        private CoolingFlagCollection _collection;
        private ICommand _add;
        private ICommand _remove;
        private int _currentFlagNum = 0;
        #endregion

        #region constructors
        public CoolingFlagsViewModel(CoolingFlagCollection collection)
        {
            this._collection = collection;
            this.AddFlagCommand = new RelayCommand(Add_Execute);
            // Remove is only enabled while more than one flag exists, so this command never
            // empties the list.
            this.RemoveFlagCommand = new RelayCommand(Remove_Execute, (o) => this.FlagCollection.Flags.Count > 1);
        }
        #endregion

        #region public properties
        #region read-only
        public CoolingFlagCollection FlagCollection
        {
            get
            {
                return this._collection;
            }
        }
        #endregion
        
        #region read-write
        public ICommand AddFlagCommand
        {
            get
            {
                return this._add;
            }

            private set
            {
                this._add = value;
            }
        }

        public ICommand RemoveFlagCommand
        {
            get
            {
                return this._remove;
            }

            private set
            {
                this._remove = value;
            }
        }
        #endregion
        #endregion

        #region public methods
        /// <summary>
        /// Walks the flags in list order and reports the first problem found; thresholds 10, 5, 5
        /// fail at the third, because each must be below the one before.
        /// </summary>
        public bool ValidateFlags()
        {
            double thresh = double.MaxValue;

            foreach(CoolingFlag flag in this.FlagCollection.Flags)
            {
                if (string.IsNullOrWhiteSpace(flag.Name))
                {
                    MessageBox.Show(CoolingFlagsRes.FlagNamesEmpty, CoolingFlagsRes.InvalidFlags);
                    return false;
                }

                if (flag.Threshold >= thresh)
                {
                    MessageBox.Show(CoolingFlagsRes.FlagThresholdsMustBeDescending, CoolingFlagsRes.InvalidFlags);
                    return false;
                }

                thresh = flag.Threshold;
            }

            return true;
        }
        #endregion

        #region internal/protected methods
        private void Add_Execute(object sender)
        {
            // The counter never goes below the flag count and never decreases, so removing a flag
            // and adding again gives a new number: after reaching 3, a removal leaves a count of 2
            // and the next name uses 4.
            this._currentFlagNum = Math.Max(this.FlagCollection.Flags.Count, this._currentFlagNum);
            string name = CoolingFlagsRes.Flag;

            // Increments until the generated name matches no existing flag, so a number already
            // used by a renamed flag is skipped.
            do
            {
                this._currentFlagNum++;
                name = CoolingFlagsRes.Flag + _currentFlagNum;
            } while (this.FlagCollection.Flags.Any(a => a.Name.Equals(name)));

            // New flags start at threshold 0 and are appended at the end, the same place
            // Remove_Execute takes from.
            this.FlagCollection.Flags.Add(new CoolingFlag(name, 0));
        }
        /// <summary>
        /// Repeats the command's count check, so a direct call also keeps one flag.
        /// </summary>
        private void Remove_Execute(object sender)
        {
            if(this.FlagCollection.Flags.Count > 1)
                this.FlagCollection.Flags.Remove(this.FlagCollection.Flags.Last());
        }
        #endregion
    }
}
