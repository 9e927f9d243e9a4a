namespace LORRIRIA.Workflows
{
    /// <summary>
    /// Whether a workflow runs when any of its triggers fires or only when all of them pass.
    /// </summary>
    public enum WorkFlowTriggerMode
    {
        Or,
        And,
    }

    /// <summary>
    /// The state of a workflow.
    /// </summary>
    public enum WorkflowStatus
    {
        Disabled,
        Ready,
        Running,
    }
}
