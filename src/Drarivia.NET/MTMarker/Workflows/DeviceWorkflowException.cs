/*
 * Workflow exception that carries the devices involved and exposes them through Devices. It can
 * wrap either an inner exception or a message. A single-device constructor wraps its device in a
 * one-element array.
 */
using System;
using System.Collections.Generic;
using VelleNix;

namespace LORRIRIA.Workflows
{
    [Serializable]
    public class DeviceWorkflowException : WorkflowException
    {
        private readonly IEnumerable<Device> _devices;

        public DeviceWorkflowException(Exception innerException, IEnumerable<Device> devices)
            : base(innerException)
        {
            this._devices = devices;
        }

        public DeviceWorkflowException(String message, IEnumerable<Device> devices)
            : base(message)
        {
            this._devices = devices;
        }

        public IEnumerable<Device> Devices
        {
            get
            {
                return this._devices;
            }
        }

        /// <summary>
        /// Delegates to the collection constructor, so a null device still yields a one-element
        /// array containing null rather than a null collection.
        /// </summary>
        public DeviceWorkflowException(Exception innerException, Device device)
            : this(innerException, new[] { device })
        {
        }
    }
}
