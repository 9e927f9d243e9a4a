namespace LORRIRIA
{
	using VelleNix;

	/// <summary>
	/// A class to associate a Device and a directory to save the realtime dataset
	/// </summary>
	public class RealTimeDeviceSaveFolderPair
	{
		private readonly Device _device;
		private readonly string _saveFolder;

		/// <summary>
		/// Stores both values as given, with no null or path checks.
		/// </summary>
		public RealTimeDeviceSaveFolderPair(Device device, string folder)
		{
			_device = device;
			_saveFolder = folder;
		}

		public Device Device
		{
			get { return this._device; }
		}

		public string SaveFolder
		{
			get { return this._saveFolder; }
		}
	}
}
