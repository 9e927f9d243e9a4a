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

        /// <summary>
        /// The text above the password box, e.g. why the last password was refused.
        /// </summary>
        public string Label
        {
            get { return lblPassword.Text; }
            set { lblPassword.Text = value; }
        }
    }
}
