namespace LORRIRIA
{
    public partial class EngineeringUnitsDialog
    {
        /// <summary>
        /// Manages the engineering units without devices to import from.
        /// </summary>
        public EngineeringUnitsDialog()
            : this(false)
        {
        }
    }
}
