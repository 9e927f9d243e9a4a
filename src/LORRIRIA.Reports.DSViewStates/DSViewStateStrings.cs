namespace LORRIRIA.Reports.DSViewStates
{
    /// <summary>
    /// Property names of the math channel view models: those they raise and those their lists are grouped by.
    /// </summary>
    internal static class DSViewStateStrings
    {
        /// <summary>Groups channels by the device that recorded them.</summary>
        public const string DeviceItem = "Dataset.Device";

        /// <summary>Groups units by their type.</summary>
        public const string HistoricalUnits = "Type";

        public const string TemperatureSource = "TemperatureSource";
        public const string PressureSource = "PressureSource";
        public const string SelectedDryBulbChannel = "SelectedDryBulbChannel";
        public const string SelectedWetBulbChannel = "SelectedWetBulbChannel";
        public const string SelectedPressureChannel = "SelectedPressureChannel";
        public const string SelectedLCSDevice = "SelectedLCSDevice";
    }
}
