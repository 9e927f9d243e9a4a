namespace LORRIRIA
{
    public partial class SimplePasswordDialog
    {
        /// <summary>
        /// The dialog titled with what the password is asked for.
        /// </summary>
        public SimplePasswordDialog(bool simpleInput, string prompt)
            : this(simpleInput)
        {
            Title = prompt;
        }
    }
}
