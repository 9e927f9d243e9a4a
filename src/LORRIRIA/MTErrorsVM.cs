using System.Collections.ObjectModel;
using MTCommon;

namespace LORRIRIA
{
    /// <summary>
    /// The notifications of the program, and whether some came in since they were last looked at.
    /// </summary>
    public class MTErrorsVM : NotifyPropertyChangedBase
    {
        private bool hasActiveErrors;

        public ObservableCollection<MTError> Errors { get; } = new ObservableCollection<MTError>();

        public bool HasActiveErrors
        {
            get { return hasActiveErrors; }
            set
            {
                hasActiveErrors = value;
                OnPropertyChanged();
            }
        }

        public void AddError(MTError error)
        {
            Errors.Add(error);
            HasActiveErrors = true;
        }
    }
}
