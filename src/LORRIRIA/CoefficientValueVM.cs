/*
 * Holds one numbered coefficient for editing, with a number fixed at construction and a bindable
 * value.
 */
using MTCommon;

namespace LORRIRIA
{
    /// <summary>
    /// One numbered pressure coefficient being edited.
    /// </summary>
    public class CoefficientValueVM : NotifyPropertyChangedBase
    {
        private double _value;

        public CoefficientValueVM(int number)
        {
            Number = number;
        }

        public int Number { get; private set; }

        public double Value
        {
            get { return _value; }
            // There is no equality check, so assigning the same value again still raises a Value
            // change.
            set
            {
                _value = value;
                OnPropertyChanged("Value");
            }
        }
    }
}
