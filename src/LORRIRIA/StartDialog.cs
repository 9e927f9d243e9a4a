/*
 * Makes a start dialog from the devices alone, passing false as its other argument.
 */
using VelleNix;

namespace LORRIRIA
{
    public partial class StartDialog
    {
        public StartDialog(Device[] devices)
            : this(devices, false)
        {
        }
    }
}
