/*
 * View model for a dialog that takes report text and closes with a true result when OK is used.
 */
using System.Windows;
using System.Windows.Controls;
using MTControls.Helpers;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA
{
    public class ErrorDeviceParseVM : ViewModelViewServiceBase
    {
        private string _reportText;
        private readonly RelayCommand _okCommand;

        public ErrorDeviceParseVM(ViewService service)
            : base(service)
        {
            // OK closes the view with result true. It is enabled only once ReportText has
            // non-whitespace text.
            _okCommand = new RelayCommand(
                execute: _ => ViewService.Close(true),
                canExecute: _ => !string.IsNullOrWhiteSpace(ReportText)
            );
        }

        public string ReportText
        {
            get => _reportText;
            set
            {
                // Unchanged values raise no PropertyChanged notification.
                if (Equals(_reportText, value)) return;

                _reportText = value;

                OnPropertyChanged(nameof(ReportText));
            }
        }

        public RelayCommand OkCommand => _okCommand;
    }
}
