namespace LORRIRIA.Printing
{
    /// <summary>
    /// Generates a <see cref="GridListEntry"/> from a source object.
    /// </summary>
    internal interface IGridListEntryGenerator<T>
    {
        /// <summary>
        /// This is the unlabeled counterpart of ILabeledGridListEntryGenerator&lt;T&gt;.
        /// </summary>
        GridListEntry GenerateEntry(T source);
    }

    /// <summary>
    /// Generates a labeled <see cref="GridListEntry"/> from a source object.
    /// </summary>
    internal interface ILabeledGridListEntryGenerator<T>
    {
        GridListEntry GenerateEntry(string label, T source);
    }

    /// <summary>
    /// Generates a labeled <see cref="GridListEntry"/> from two source objects.
    /// </summary>
    internal interface ILabeledGridListEntryGenerator<T1, T2>
    {
        /// <summary>
        /// The labeled generators differ only in how many sources feed the entry. They are distinct
        /// generic types, so one class may implement several of them.
        /// </summary>
        GridListEntry GenerateEntry(string label, T1 first, T2 second);
    }

    /// <summary>
    /// Generates a labeled <see cref="GridListEntry"/> from three source objects.
    /// </summary>
    internal interface ILabeledGridListEntryGenerator<T1, T2, T3>
    {
        GridListEntry GenerateEntry(string label, T1 first, T2 second, T3 third);
    }
}
