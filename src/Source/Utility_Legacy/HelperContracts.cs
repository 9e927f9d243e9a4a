using VelleNix;
using LORRIRIA.Reports;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// A contract for an item that accepts drag previews and shows a text while doing so.
    /// </summary>
    public interface IAcceptDragPreviews
    {
        /// <summary>
        /// The text shown for the drag preview.
        /// </summary>
        string PreviewText { get; }
    }

    /// <summary>
    /// Formats the lines of a log file.
    /// </summary>
    public interface ILogDataFormatter
    {
        /// <summary>
        /// The prefix of the log file name.
        /// </summary>
        string FileNamePrefix { get; }

        /// <summary>
        /// The extension of the log file.
        /// </summary>
        string FileExtension { get; }

        /// <summary>
        /// The header written at the top of the log file.
        /// </summary>
        string Header { get; }

        /// <summary>
        /// Formats a single log line.
        /// </summary>
        /// <param name="timestamp">The time of the entry.</param>
        /// <param name="username">The user of the entry.</param>
        /// <param name="message">The message of the entry.</param>
        /// <returns>The formatted line.</returns>
        string FormatLine(string timestamp, string username, string message);
    }

    /// <summary>
    /// A contract for a login view that holds a password.
    /// </summary>
    public interface ILogin
    {
        /// <summary>
        /// Returns the entered password.
        /// </summary>
        string GetPassword();

        /// <summary>
        /// Clears the entered password.
        /// </summary>
        void ClearPassword();
    }

    /// <summary>
    /// A destination to which serialized objects are stored and from which they are fetched by key.
    /// </summary>
    public interface ISerializerDestination
    {
        /// <summary>
        /// The returned key is what the Fetch methods take. A key carries no type, so the caller
        /// must call the Fetch method for the type that was stored under it.
        /// </summary>
        long StoreObject(object o);
        ViewStateBase FetchDSVS(long key);
        MTReport FetchReport(long key);
        DataViewChildrenCollection FetchChildrenCollection(long key);
        Dataset FetchDataset(long key);
    }
}
