namespace LORRIRIA
{
    /// <summary>
    /// Fixed strings of the interop services: log categories and messages, service addresses and property names.
    /// </summary>
    internal static class Lex
    {
        public const string Service = "Service";
        public const string Authorize = "Authorize";
        public const string Request = "Request";

        /// <summary>{0}: "s" for HTTPS, {1}: port, {2}: service name.</summary>
        public const string HttpLocationFormat = "http{0}://localhost:{1}/{2}";
        public const string s = "s";
        public const string NamedPipeLocationFormat = "net.pipe://localhost/{0}";

        public const string UpdatingHTTPService = "Updating the HTTP service";
        public const string UpdatingNamedPipeService = "Updating the named pipe service";
        public const string StartedHttpAt = "Started the HTTP service at ";
        public const string StartedNamedPipeAt = "Started the named pipe service at ";
        public const string FormatAuthenticated = "User {0} authenticated";
        public const string FormatRequestSerial = "User {0} requested the readings of device {1}";

        public const string TimeSinceLastTX = "TimeSinceLastTX";
    }
}
