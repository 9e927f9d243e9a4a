namespace LORRIRIA
{
	using System.Collections.ObjectModel;
	using LORRIRIA.Helper_Classes;

	public partial class RealtimeAlarmLogWindow
	{
		/// <summary>
		/// The one alarm log window, hidden when closed
		/// </summary>
		private static RealtimeAlarmLogWindow instance;

		public RealtimeAlarmLogWindow()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Shows the alarm log window listing the given alarms.
		/// </summary>
		internal static void ShowLog(ObservableCollection<AlarmTriggeredViewModel> alarms, bool bringUp)
		{
			if (instance == null)
			{
				instance = new RealtimeAlarmLogWindow();
				instance.DataContext = new RealTimeLogAlarmRuleViewModel(new ViewService(instance)) { TriggeredAlarms = alarms };
			}

			if (bringUp || !instance.IsVisible || instance.WindowState == System.Windows.WindowState.Minimized) // an open log takes each alarm without taking the keyboard
			{
				if (instance.WindowState == System.Windows.WindowState.Minimized)
					instance.WindowState = System.Windows.WindowState.Normal;
				instance.Show();
				instance.Activate();
			}
		}
	}
}
