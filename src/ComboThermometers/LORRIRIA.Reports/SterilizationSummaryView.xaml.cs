/*
 * Loads the view's XAML once; repeat InitializeComponent calls return early.
 */
namespace LORRIRIA.Reports
{
    using System.Windows.Controls;

    public class SterilizationSummaryView : UserControl
    {
        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(CHelper.A(-1120426649), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
    }
}
