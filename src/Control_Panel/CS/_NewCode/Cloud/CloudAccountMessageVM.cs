/*
 * Read-only view model for a message with an optional link. It stores the title, message and link
 * text, and builds two commands: one opens the link in a browser, and the other closes the view
 * with a true result through the base class's view service.
 */
using MTControls.Helpers;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA.Cloud
{
    public class CloudAccountMessageVM : ViewModelViewServiceBase
    {
        private readonly string _title;
        private readonly string _message;
        private readonly string _urlText;
        private readonly RelayCommand _urlCommand;
        private readonly RelayCommand _okCommand;

        public CloudAccountMessageVM(ViewService service, string title, string message, string url, string urlText) : base(service)
        {
            _title = title;
            _message = message;
            _urlText = urlText;
            // The link is captured by the lambda rather than stored in a field, so it is read only
            // when the command runs.
            _urlCommand = new RelayCommand(a => Helpers.OpenBrowser(url));
            _okCommand = new RelayCommand(a => ViewService.Close(true));
        }

        /// <summary>
        /// Message-only form, in which both the link and the link text are null.
        /// </summary>
        public CloudAccountMessageVM(ViewService service, string title, string message) : this(service, title, message, null, null)
        {
        }

        public string Title
        {
            get { return _title; }
        }

        public string Message
        {
            get { return _message; }
        }
        
        public string UrlText
        {
            get { return _urlText; }
        }

        public RelayCommand UrlCommand
        {
            get { return _urlCommand; }
        }

        public RelayCommand OkCommand
        {
            get { return _okCommand; }
        }
    }
}
