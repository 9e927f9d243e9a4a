/*
 * Routed event data carrying a sequence of file strings, a sequence of folder strings and a
 * destination folder ID; all setters are private, so only this class's own code can assign them.
 */
using System.Collections.Generic;
using System.Windows;

namespace LORRIRIA.DirectoryClasses
{
    public partial class ExplorerDragImportEventArgs : RoutedEventArgs
    {
        private IEnumerable<string> _files;
        private IEnumerable<string> _folders;
        private long _destinationFolderID;
        public IEnumerable<string> Files { get { return _files; } private set { _files = value; } }
        public IEnumerable<string> Folders { get { return _folders; } private set { _folders = value; } }
        public long DestinationFolderID { get { return _destinationFolderID; } private set { _destinationFolderID = value; } }
    }
}
