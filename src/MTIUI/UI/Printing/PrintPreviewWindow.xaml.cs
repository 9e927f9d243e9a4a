using System.Windows;

namespace LORRIRIA.Printing
{
	/// <summary>
	/// Shows the pages of a report as they will print, with the print settings of a <see cref="PrintPreviewViewModel"/>.
	/// </summary>
	public partial class PrintPreviewWindow : Window
	{
		public PrintPreviewWindow()
		{
			InitializeComponent();
		}
	}
}
