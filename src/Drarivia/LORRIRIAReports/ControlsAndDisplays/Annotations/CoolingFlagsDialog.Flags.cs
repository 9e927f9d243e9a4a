namespace LORRIRIA.Reports
{
    public partial class CoolingFlagsDialog
    {
        /// <summary>
        /// Edits the given flags.
        /// </summary>
        public CoolingFlagsDialog(CoolingFlagCollection flags) : this()
        {
            FlagsVM = new CoolingFlagsViewModel(flags);
        }
    }
}
