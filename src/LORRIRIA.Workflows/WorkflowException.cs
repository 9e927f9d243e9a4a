using System;

namespace LORRIRIA.Workflows
{
    /// <summary>
    /// A failure of a workflow action.
    /// </summary>
    [Serializable]
    public class WorkflowException : Exception
    {
        public WorkflowException(Exception innerException)
            : base(innerException.Message, innerException)
        {
        }

        public WorkflowException(string message)
            : base(message)
        {
        }
    }
}
