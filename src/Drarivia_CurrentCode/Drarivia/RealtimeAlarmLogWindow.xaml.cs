namespace LORRIRIA
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using VelleNix;
	using MTControls;
	using LORRIRIA.Properties;

	/// <summary>
	/// Interaction logic for RealtimeAlarmLogWindow.xaml
	/// </summary>
	public partial class RealtimeAlarmLogWindow : IconlessWindow
	{
		/// <summary>
		/// Handles the command.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs" /> instance containing the event data.</param>
		private void CloseCommandHandler(object sender, ExecutedRoutedEventArgs e)
		{
			this.ProcessClose();
		}

		/// <summary>
		/// Selects the current item.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.Input.KeyboardFocusChangedEventArgs"/> instance containing the event data.</param>
		protected void SelectCurrentItem(object sender, KeyboardFocusChangedEventArgs e)
		{
			((ListBoxItem)sender).IsSelected = true;
		}

		/// <summary>
		/// Keeps the view model's selected alarms, which acknowledge and dismiss act on.
		/// </summary>
		private void Alarms_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var selected = ((RealTimeLogAlarmRuleViewModel)DataContext).SelectedTriggers;
			// Mirrors the list's selection incrementally by removing deselected items first, then
			// adding newly selected ones.
			foreach (AlarmTriggeredViewModel alarm in e.RemovedItems)
				selected.Remove(alarm);
			foreach (AlarmTriggeredViewModel alarm in e.AddedItems)
				selected.Add(alarm);
		}

		/// <summary>
		/// Occurs when the window is about to close.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The event data.</param>
		private void IconlessWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling the close keeps this window instance alive so it can be shown again;
			// ProcessClose hides it instead.
			e.Cancel = true;
			this.ProcessClose();
		}

		/// <summary>
		/// Saves and hides the window.
		/// </summary>
		private void ProcessClose()
		{
			// Settings are saved before hiding, so changes persist even though the window is never
			// actually closed.
			Settings.Default.Save();

			this.Hide();
		}
	}
}
