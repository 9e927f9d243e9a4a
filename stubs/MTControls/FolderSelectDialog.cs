// Stand-in for the maker's MTControls library: FolderSelectDialog, which asks for a folder.
using System;
using System.Windows.Forms;

namespace MTControls
{
    public class FolderSelectDialog
    {
        public string Title { get; set; }

        /// <summary>
        /// Kept for callers; one folder is picked at a time.
        /// </summary>
        public bool Multiselect { get; set; }

        public string FileName { get; set; }

        /// <summary>
        /// Shows the dialog over the window <paramref name="owner"/>; true when a folder was picked.
        /// </summary>
        public bool ShowDialog(IntPtr owner)
        {
            using (var dialog = new FolderBrowserDialog { Description = Title, SelectedPath = FileName ?? string.Empty })
            {
                var window = new NativeWindow();
                window.AssignHandle(owner);
                try
                {
                    if (dialog.ShowDialog(window) != DialogResult.OK)
                        return false;
                    FileName = dialog.SelectedPath;
                    return true;
                }
                finally
                {
                    window.ReleaseHandle();
                }
            }
        }
    }
}
