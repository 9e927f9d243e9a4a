namespace LORRIRIA
{
	using System;
	using System.Threading;
	using VelleNix;

	/// <summary>
	/// A helper channel class to keep track of start/end time and whether or not it's running
	/// </summary>
	public class RealtimeDataset
	{
		/// <summary>
		/// The Dataset object
		/// </summary>
		private VelleNix.Dataset set;

		/// <summary>
		/// The scheduled end time of the run
		/// </summary>
		private System.DateTime scheduledEndTime;

		/// <summary>
		/// The stop timer
		/// </summary>
		private System.Threading.Timer stopTimer;

		/// <summary>
		/// The logger read, while the dataset holds a copy of it as it was started
		/// </summary>
		private Device device;

		/// <summary>
		/// The dataset is not null-checked; HasStarted, Device and LegacyDatasetId would throw if
		/// it were null.
		/// </summary>
		public RealtimeDataset(Dataset dataset, DateTime endTime)
		{
			set = dataset;
			scheduledEndTime = endTime;
		}

		public RealtimeDataset(Dataset dataset, DateTime endTime, Device device)
			: this(dataset, endTime)
		{
			// Optional; a null value here makes Device use the dataset's device.
			this.device = device;
		}

		/// <summary>
		/// Gets the dataset object
		/// </summary>
		public Dataset Dataset
		{
			get { return this.set; }
		}

		/// <summary>
		/// Gets the scheduled end time
		/// </summary>
		public DateTime ScheduledEndTime
		{
			get { return this.scheduledEndTime; }
		}

		/// <summary>
		/// Gets a value indicating whether the dataset has started.
		/// </summary>
		/// <value>
		///   <c>true</c> if [has started]; otherwise, <c>false</c>.
		/// </value>
		public bool HasStarted
		{
			get
			{
				// Both sides are compared in UTC so a local StartTime matches the clock; a start
				// time equal to now counts as started.
				return this.set.StartTime.ToUniversalTime() <= DateTime.UtcNow;
			}
		}

		/// <summary>
		/// Gets or sets the stop timer
		/// </summary>
		public System.Threading.Timer StopTimer
		{
			get
			{
				return this.stopTimer;
			}

			set
			{
				this.stopTimer = value;
			}
		}

		/// <summary>
		/// Gets the device the readings come from
		/// </summary>
		public Device Device
		{
			// Falls back to the dataset's own device when none was passed to the constructor.
			get { return this.device ?? this.set.Device; }
		}

		/// <summary>
		/// Gets the device used for the real-time run
		/// </summary>
		public Device DeviceUsed
		{
			get { return this.Device; }
		}

		/// <summary>
		/// Gets the repository key of the dataset
		/// </summary>
		public long LegacyDatasetId
		{
			get { return this.set.DatabaseKey; }
		}
	}
}
