/*
 * Supplies constructors for the folder view models and the drag-import event arguments. The folder
 * constructors pass their directory and parent on to the base class, and the search-result view
 * models pass null for both.
 */
using System.Collections.Generic;
using System.Windows;
using LORRIRIA.Database;

namespace LORRIRIA.DirectoryClasses
{
    public partial class DSHiddenRootDirectoryViewModel
    {
        /// <summary>
        /// The tree builds the dataset root with a null parent, which makes it a top folder.
        /// </summary>
        public DSHiddenRootDirectoryViewModel(DSDirectory directory, DSDirectoryViewModel parent)
            : base(directory, parent)
        {
        }
    }

    public partial class DSRecycleDirectoryViewModel
    {
        public DSRecycleDirectoryViewModel(DSRecycleDirectory directory, DSDirectoryViewModel parent)
            : base(directory, parent)
        {
        }
    }

    public partial class DSSearchResultsViewModel
    {
        public DSSearchResultsViewModel()
            : base(null, null)
        {
        }
    }

    public partial class RPTRecycleDirectoryViewModel
    {
        public RPTRecycleDirectoryViewModel(RPTDirectory directory, RPTDirectoryViewModel parent)
            : base(directory, parent)
        {
        }
    }

    public partial class RPTSearchResultsViewModel
    {
        public RPTSearchResultsViewModel()
            : base(null, null)
        {
        }
    }

    public partial class ExplorerDragImportEventArgs
    {
        /// <summary>
        /// Carries the dropped files and folders, with the ID of the folder to import them into, to
        /// handlers of the routed event.
        /// </summary>
        public ExplorerDragImportEventArgs(RoutedEvent routedEvent, IEnumerable<string> files, IEnumerable<string> folders, long destinationFolderID)
            : base(routedEvent)
        {
            Files = files;
            Folders = folders;
            DestinationFolderID = destinationFolderID;
        }
    }
}
