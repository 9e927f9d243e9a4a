/*
 * A multi-value converter that reports whether the first bound value, a device, is cloud enabled;
 * XAML uses the single shared Instance.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LORRIRIA
{
	/// <summary>
	/// Converts a device to whether it is cloud enabled
	/// </summary>
	public sealed class DeviceToCloudPresenceConverter : IMultiValueConverter
	{
		private static readonly DeviceToCloudPresenceConverter instance = new DeviceToCloudPresenceConverter();
		public static DeviceToCloudPresenceConverter Instance
		{
			get { return instance; }
		}
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Only values[0] is read. Any other type, including null, returns null.
			if (values[0] is VelleNix.Device)
			{
				return ((VelleNix.Device)values[0]).IsCloudEnabled();
			}
			return null;
		}
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			// The conversion is one-way only.
			throw new NotImplementedException();
		}
	}
}
