/*
 * Gives the download workflow action a parameterless constructor.
 */
namespace LORRIRIA.Workflows.WorkFlowActions
{
    public partial class DownloadDeviceWorkFlowAction
    {
        public DownloadDeviceWorkFlowAction()
        {
        }
    }
}
