using System.Collections.Generic;
using VelleNix;
using LORRIRIA.Properties;

namespace LORRIRIA.Printing.DeviceProperties
{
    /// <summary>
    /// The alarm section of a device's printed properties; each kind of device lists its own subsections.
    /// </summary>
    public abstract class StandardAlarmDeviceGridListSection : IGridListSection<Device>
    {
        public virtual string Heading
        {
            get { return Resources.Alarm; }
        }

        public abstract IEnumerable<GridListSubsection> GetSubsections(Device source);
    }
}
