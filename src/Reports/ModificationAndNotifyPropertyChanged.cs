/*
 * Base class adding a Modified flag that only derived classes can set, raising PropertyChanged
 * only when its value changes.
 */
using MTCommon;

namespace LORRIRIA.Reports
{
    public abstract class ModificationAndNotifyPropertyBase : NotifyPropertyChangedBase, IReportModifications
    {
        bool _modified;
        public bool Modified
        {
            get { return _modified; }
            protected set { if (_modified == value) return; _modified = value; OnPropertyChanged("Modified"); }
        }
    }
}
