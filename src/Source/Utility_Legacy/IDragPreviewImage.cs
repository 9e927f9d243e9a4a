using System.Windows.Media;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// A contract representing a item that responds to a drag operation should return some form of visual representation (usually this is an icon used to identify a file type, etc). Name should be the identifier for this image (title, filename, etc.)
    /// </summary>
    public interface IDragPreviewImage
    {
        /// <summary>
        /// Use this object for direct display via WPF UI elements as needed. This is maintained as a Wpf Core type (System.Windows.Media.Imaging) for maximum flexibility throughout the app. As such, these objects are already considered frozen to improve their performance.
        /// </summary>
        ImageSource PreviewImage { get; }

        /// <summary>
        /// A string that identifies the originator for this drag-drop image. May be used by drag-receivers for tracking purposes. Typically this is used to track the preview name of a data-view to be creating a newly instantiated (but un-added) GraphWindow.
        /// </summary>
        string PreviewName { get; }
    }
}
