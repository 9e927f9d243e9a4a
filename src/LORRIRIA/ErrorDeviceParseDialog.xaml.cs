/*
 * Window whose constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA
{
    public partial class ErrorDeviceParseDialog : MTControls.IconlessWindow
    {
        public ErrorDeviceParseDialog()
        {
            InitializeComponent();
        }
    }
}
