// Stand-in for the maker's VelleNix device SDK: a low/high range of values.
using System;
using System.ComponentModel;

namespace VelleNix.Units
{
    [Serializable]
    public class Scale : INotifyPropertyChanged
    {
        private double low;
        private double high;

        public Scale()
        {
        }

        public Scale(double low, double high)
        {
            Low = low;
            High = high;
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public double Low
        {
            get { return low; }
            set { low = value; OnPropertyChanged("Low"); }
        }

        public double High
        {
            get { return high; }
            set { high = value; OnPropertyChanged("High"); }
        }

        private void OnPropertyChanged(string name)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(name));
        }
    }
}
