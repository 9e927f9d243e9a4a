/*
 * Model holding a Device and a current index for a wizard. Only CurrentIndex raises a change
 * notification, so bindings are not refreshed when Device is replaced.
 */
using VelleNix;
using MTCommon;

namespace LORRIRIA.Wizards
{
    public class WizardInfoModel : NotifyPropertyChangedBase
    {
        private int _currentIndex;

        private Device _device;
        public Device Device
        {
            get { return this._device; }
            set { this._device = value; }
        }

        public int CurrentIndex
        {
            get { return this._currentIndex; }
            set
            {
                this._currentIndex = value;
                this.OnPropertyChanged("CurrentIndex");
            }
        }
    }
}
