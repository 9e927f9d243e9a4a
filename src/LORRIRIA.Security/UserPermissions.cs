using System;

namespace LORRIRIA.Security
{
    /// <summary>
    /// What the members of a <see cref="Group"/> may do.
    /// </summary>
    [Flags]
    public enum UserPermissions
    {
        None = 0,
        StartStopDevice = 1 << 0,
        DownloadData = 1 << 1,
        ModifyDeviceSettings = 1 << 2,
        CalibrateDevice = 1 << 3,
        Resetdevice = 1 << 4,
        Realtime = 1 << 5,
        ClaimReleaseWireless = 1 << 6,
        SavePrintDatasets = 1 << 7,
        CopyDataToExcel = 1 << 8,
        MoveDeleteDatasets = 1 << 9,
        MoveDeleteReports = 1 << 10,
        SignReports = 1 << 11,
        LockUnlockReports = 1 << 12,
        AcknowledgeAlarms = 1 << 13,
        DismissAlarms = 1 << 14,
        ManageWorkflows = 1 << 15,
        RunWorkflows = 1 << 16,
        ToggleWorkflows = 1 << 17,
        ManageCloudOptions = 1 << 18,
        AddRemoveCloudDevices = 1 << 19,
        ManageUsers = 1 << 20
    }

    /// <summary>
    /// The outcome of <see cref="Secure.LogInUser"/>.
    /// </summary>
    public enum LoginValidationResult
    {
        Valid,
        InvalidUsername,
        InvalidPassword,
        Deactivated
    }
}
