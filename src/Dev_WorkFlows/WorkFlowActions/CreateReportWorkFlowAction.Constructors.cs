/*
 * Gives the report workflow action a parameterless constructor.
 */
namespace LORRIRIA.Workflows.WorkFlowActions
{
    public partial class CreateReportWorkFlowAction
    {
        private const string DescriptionPropertyName = "Description";

        public CreateReportWorkFlowAction()
        {
        }
    }
}
