using System;
using System.Windows;
using System.Windows.Input;

namespace LORRIRIA
{
    /// <summary>
    /// Shows the wait cursor over an element until disposed; may be used from any thread.
    /// </summary>
    public sealed class BusyControl : IDisposable
    {
        private readonly FrameworkElement _element;
        private Cursor _previous;

        public BusyControl(FrameworkElement element)
        {
            _element = element;
            _element.Dispatcher.Invoke(() =>
            {
                _previous = _element.Cursor;
                _element.Cursor = Cursors.Wait;
            });
        }

        public void Dispose()
        {
            _element.Dispatcher.Invoke(() => _element.Cursor = _previous);
        }
    }
}
