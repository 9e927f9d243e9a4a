using VelleNix;
using LORRIRIA.Workflows.WorkFlowActions;
using MTCommon;

namespace LORRIRIA.Alarming
{
    /// <summary>
    /// Provides a cloning mechanism to copy "contained" alarm part objects. 
    /// </summary>
    public interface IAlarmPart
    {
        /// <summary>
        /// The result is typed as IAlarmPart, so callers cast it to the concrete part.
        /// </summary>
        IAlarmPart GetBasicClone();
    }
}
