namespace LORRIRIA.PrivateLabel
{
    /// <summary>
    /// A company's postal address, one line per entry.
    /// </summary>
    public class Address
    {
        public Address(params string[] lines)
        {
            Lines = lines;
        }

        public string[] Lines { get; private set; }

        public override string ToString()
        {
            return string.Join(System.Environment.NewLine, Lines);
        }
    }
}
