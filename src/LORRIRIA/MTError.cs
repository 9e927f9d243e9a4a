using System;
using VelleNix;

namespace LORRIRIA
{
    /// <summary>
    /// A notification of the program: a message, the exception behind it, a code and a description.
    /// </summary>
    public class MTError
    {
        public MTError()
            : this(string.Empty)
        {
        }

        public MTError(Exception exception)
            : this(exception.Message, exception, null, exception.GetBaseException().Message)
        {
        }

        public MTError(string message, string description)
            : this(message, null, null, description)
        {
        }

        public MTError(string message, Exception exception = null, string code = null, string innerMessage = null)
        {
            Message = message;
            Exception = exception;
            Code = code;
            Description = innerMessage;
            Time = DateTime.Now;
        }

        public string Message { get; private set; }

        public Exception Exception { get; private set; }

        public string Code { get; private set; }

        public string Description { get; private set; }

        public DateTime Time { get; private set; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Code) ? Message : Code + ": " + Message;
        }
    }

    /// <summary>
    /// A notification about a device: its message names the device.
    /// </summary>
    public class MTDeviceError : MTError
    {
        public MTDeviceError(Device device, string message)
            : base(message, null, device.DisplayName)
        {
            Device = device;
        }

        public Device Device { get; private set; }
    }

    /// <summary>
    /// A notification about a device.
    /// </summary>
    public class MTErrorDevice : MTDeviceError
    {
        public MTErrorDevice(Device device, string message)
            : base(device, message)
        {
        }
    }
}
