/*
 * Takes a one-time copy of a dataset for import: the device, the real-time flag and the readings
 * as they stand when the copy is made.
 */
using System.Collections.Generic;
using System.Linq;
using VelleNix;

namespace LORRIRIA
{
    /// <summary>
    /// A logger's readings, as the repository imports them.
    /// </summary>
    public class CSV
    {
        public CSV(Dataset dataset)
        {
            Device = dataset.Device;
            // ToList enumerates the readings once, here, so the list holds only what the dataset
            // had at construction.
            Readings = dataset.Readings.ToList();
            IsRealTime = dataset.IsRealTime;
        }

        public Device Device { get; private set; }
        public IList<Device.ReadingValue> Readings { get; private set; }
        public bool IsRealTime { get; private set; }
    }
}
