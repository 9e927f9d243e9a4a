/*
 * Keeps the packet list scrolled to its newest entry. After rendering, it subscribes to change
 * events from the list's source, and each change scrolls the last item into view.
 */
using System.Collections.Specialized;
using System.Windows;

namespace LORRIRIA
{
    /// <summary>
    /// DirectCommunicationDialog
    /// </summary>
    public partial class DirectCommunicationDialog : Window
    {
        public DirectCommunicationDialog()
        {
            InitializeComponent();
        }

        protected override void OnContentRendered(System.EventArgs e)
        {
            base.OnContentRendered(e);
            // A source that does not implement INotifyCollectionChanged gets no auto-scroll.
            if (lstPackets.ItemsSource is INotifyCollectionChanged notify)
            {
                notify.CollectionChanged += notify_CollectionChanged;
            }
        }

        private void notify_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // This guard skips scrolling when the list is empty, for example right after it is
            // cleared.
            if (lstPackets.Items.Count > 0)
                lstPackets.ScrollIntoView(this.lstPackets.Items[lstPackets.Items.Count - 1]);
        }
    }
}
