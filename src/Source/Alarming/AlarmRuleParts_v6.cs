using VelleNix;
using LORRIRIA.Workflows.WorkFlowActions;
using MTCommon;
using LORRIRIA.UserInterface.Classes;

namespace LORRIRIA.Alarming
{
    /// <summary>
    /// Provides a cloning mechanism to copy "contained" alarm part objects. 
    /// </summary>
    public interface IAlarmPart
    {
        IAlarmPart GetBasicClone();
    }
}
