/*
 * Defines the permissions a group can hold and the outcomes of a login check. Each permission is
 * its own power of two, from bit 0 to bit 20, so any combination ORs into one number without
 * overlap; that number is what Group.PermissionFlags stores. Each permission carries a
 * LocalizableDescription whose first argument is a key in the security string table, giving it
 * display text.
 */
using System;
using MTCommon;

namespace LORRIRIA.Security
{
    /// <summary>
    /// What the members of a <see cref="Group"/> may do, each named by the security string table.
    /// </summary>
    [Flags]
    public enum UserPermissions
    {
        /// <summary>
        /// The value of a group with no permissions: a test such as (flags &amp; X) != 0 is false
        /// for every X.
        /// </summary>
        None = 0,
        [LocalizableDescription("StartStopDevicesPermission", typeof(Properties.SecurityRes))]
        StartStopDevice = 1 << 0,
        [LocalizableDescription("DownloadDataPermission", typeof(Properties.SecurityRes))]
        DownloadData = 1 << 1,
        [LocalizableDescription("ModifyDeviceSettingsPermission", typeof(Properties.SecurityRes))]
        ModifyDeviceSettings = 1 << 2,
        [LocalizableDescription("CalibrateDevicesPermission", typeof(Properties.SecurityRes))]
        CalibrateDevice = 1 << 3,
        [LocalizableDescription("ResetDevicesPermission", typeof(Properties.SecurityRes))]
        Resetdevice = 1 << 4,
        [LocalizableDescription("AccessRealTimeFeaturesPermission", typeof(Properties.SecurityRes))]
        Realtime = 1 << 5,
        [LocalizableDescription("ClaimReleaseWirelessPermission", typeof(Properties.SecurityRes))]
        ClaimReleaseWireless = 1 << 6,
        [LocalizableDescription("SaveAndPrintReportsPermission", typeof(Properties.SecurityRes))]
        SavePrintDatasets = 1 << 7,
        /// <summary>
        /// Example: a group that may download data and copy to Excel stores 2 + 256 = 258.
        /// </summary>
        [LocalizableDescription("CopyDataToExcelPermission", typeof(Properties.SecurityRes))]
        CopyDataToExcel = 1 << 8,
        [LocalizableDescription("MoveDeleteDatasetsPermission", typeof(Properties.SecurityRes))]
        MoveDeleteDatasets = 1 << 9,
        [LocalizableDescription("MoveDeleteReportsPermission", typeof(Properties.SecurityRes))]
        MoveDeleteReports = 1 << 10,
        [LocalizableDescription("SignReportsPermission", typeof(Properties.SecurityRes))]
        SignReports = 1 << 11,
        [LocalizableDescription("LockUnlockReportsPermission", typeof(Properties.SecurityRes))]
        LockUnlockReports = 1 << 12,
        [LocalizableDescription("AcknowledgeAlarmsPermission", typeof(Properties.SecurityRes))]
        AcknowledgeAlarms = 1 << 13,
        [LocalizableDescription("DismissAlarmsPermission", typeof(Properties.SecurityRes))]
        DismissAlarms = 1 << 14,
        [LocalizableDescription("ManageWorkflowsPermission", typeof(Properties.SecurityRes))]
        ManageWorkflows = 1 << 15,
        [LocalizableDescription("RunWorkflowsPermission", typeof(Properties.SecurityRes))]
        RunWorkflows = 1 << 16,
        [LocalizableDescription("ToggleWorkflowsPermission", typeof(Properties.SecurityRes))]
        ToggleWorkflows = 1 << 17,
        [LocalizableDescription("CloudOptionsPermission", typeof(Properties.SecurityRes))]
        ManageCloudOptions = 1 << 18,
        [LocalizableDescription("ToggleCloudPermission", typeof(Properties.SecurityRes))]
        AddRemoveCloudDevices = 1 << 19,
        /// <summary>
        /// The highest bit, 1 &lt;&lt; 20 = 1048576. All 21 permissions together make 2^21 − 1 =
        /// 2097151.
        /// </summary>
        [LocalizableDescription("ManageUsersPermission", typeof(Properties.SecurityRes))]
        ManageUsers = 1 << 20
    }

    /// <summary>
    /// The outcome of <see cref="Secure.LogInUser"/>.
    /// </summary>
    public enum LoginValidationResult
    {
        /// <summary>
        /// Valid is the first member and has the value 0, so a result left at its default reads as
        /// Valid.
        /// </summary>
        Valid,
        InvalidUsername,
        InvalidPassword,
        Deactivated
    }
}
