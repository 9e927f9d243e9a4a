// Stand-in for the maker's MT.Cloud client library: result codes, connection and account states.
using System;

namespace MT.Cloud.Common
{
    public enum CloudResult
    {
        Success = 0,
        Sucessful = Success,
        UserAbort,
        CancelledOperation,
        ConnectionFailed,
        LoginRequired,
        WrongCredentials,
        InvalidCredentials,
        AuthenticationFailed,
        TokenInvalid,
        TokenExpired,
        NoUserToVerifyAuthKey,
        NoUserToAuthenticate,
        CredentialValidationExpired,
        CredentialVerificationExpired,
        CredentialVerificationCodeExpired,
        PasswordResetRequired,
        Unverified,
        NoRemainingAcceptableLogins,
        Deactivated,
        UpgradeRequired,
        SoftwareBlocked,
        AccessDenied,
        LoggerNotFound,
        SeriesClosed,
        DeviceLimitExceeded,
    }

    public static class CloudResultExtensions
    {
        public static bool IsSuccess(this CloudResult result)
        {
            return result == CloudResult.Success;
        }

        /// <summary>The message followed by the result's code.</summary>
        public static string AddCloudResultCode(this string message, CloudResult result)
        {
            return string.Format("{0} ({1}: {2})", message, (int)result, result);
        }
    }

    public enum ConnectionStates
    {
        Disconnected,
        Connecting,
        Connected,
        OffLine,
    }

    /// <summary>
    /// The server's verdict on an account's right to use the software.
    /// </summary>
    public static class UserAuth
    {
        public enum ValidationResults
        {
            Valid,
            Error,
            ConnectionFailure,
            AccountIsDeactivated,
            DoesntBelongToMultiSite,
            NoAvailableLicenses,
            NoValueInAppComIDsField,
            InvalidEmailAndSignature,
            InvalidPrivateLabel,
            InvalidPrivateLabelAndSignature,
            InvalidSignature,
        }
    }
}

namespace MT.Cloud.Common.DB.ModelDefs
{
    public enum LoggerStates
    {
        Inactive,
        Active,
        Realtime,
        RealtimeReading,
        Offline,
        Disconnected,
    }
}
