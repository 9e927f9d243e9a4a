using System.Windows;
using System.Windows.Input;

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

		private void Print_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			e.Handled = true;
			((PrintPreviewViewModel)DataContext).PrintMe.Execute(null);
		}
	}
}
