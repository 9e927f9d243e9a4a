namespace LORRIRIA.Workflows.WorkFlowActions
{
    public abstract partial class EmailSub
    {
        /// <summary>
        /// A substitution of the placeholder <paramref name="name"/> in an e-mail's subject or text.
        /// </summary>
        protected EmailSub(string name, string description)
        {
            Name = name;
            Description = description;
        }
    }
}
