using MTCommon;
using MTControls.Helpers;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Provides common user interface infrastructure and operations for View Model classes that will be opened or closed using a View.
    /// </summary>
    public abstract class ViewModelViewServiceBase : NotifyPropertyChangedBase
    {
        /// <summary>
        /// The mechanism for communication with the View.
        /// </summary>
        public ViewService ViewService
        {
            get;
            private set;
        }

        /// <summary>
        /// Closes the View.
        /// </summary>
        public RelayCommand CloseCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Closes the View for a given dialog result.
        /// </summary>
        /// <param name="dialogResult">The boolean dialog result, or another return value that will be cast to a boolean.</param>
        private void DoClose(object dialogResult)
        {
            // Any argument that is not a bool closes with true. This includes null, which the
            // command receives when no CommandParameter is bound.
            if (dialogResult is bool)
            {
                // OnClosing runs before the view is closed, so overrides still see the view open.
                OnClosing((bool)dialogResult);
                ViewService.Close((bool)dialogResult);
            }
            else
            {
                OnClosing(true);
                this.ViewService.Close(true);
            }
        }

        /// <summary>
        /// Performs some function just before the View closes.
        /// </summary>
        /// <param name="dialogResult">The dialog result that the View will return.</param>
        protected virtual void OnClosing(bool dialogResult)
        {
        }

        protected ViewModelViewServiceBase(ViewService viewService)
        {
            ViewService = viewService;
            // The command's parameter is passed to DoClose as the dialog result.
            CloseCommand = new RelayCommand(DoClose);
        }
    }
}
