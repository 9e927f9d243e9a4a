using System;
using MTCommon;

namespace LORRIRIA
{
    /// <summary>
    /// A boxed reading value: views, grid rows and graphs share the same box, so a
    /// unit conversion written into it shows everywhere.
    /// </summary>
    [Serializable]
    public sealed class DBox : NotifyPropertyChangedBase
    {
        private double _value;

        public DBox()
        {
        }

        public DBox(double value)
        {
            _value = value;
        }

        public double Value
        {
            get { return _value; }
            set
            {
                if (_value.Equals(value))
                    return;
                _value = value;
                OnPropertyChanged("Value");
            }
        }

        public override string ToString()
        {
            return _value.ToString();
        }
    }
}
