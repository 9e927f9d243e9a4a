namespace LORRIRIA.Reports.DSViewStates
{
    /// <summary>
    /// What a channel's column or legend header shows of its device.
    /// </summary>
    public enum ViewStateHeaderMode
    {
        SerialNumber,
        DeviceName,
        DeviceID,
    }
}
