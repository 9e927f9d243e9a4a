namespace LORRIRIA.Printing
{
    /// <summary>
    /// One line of a grid list document: a name and its value.
    /// </summary>
    public class GridListEntry
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
