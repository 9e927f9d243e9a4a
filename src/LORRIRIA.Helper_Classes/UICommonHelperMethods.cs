using System.Collections.Generic;
using LORRIRIA.Database;

namespace LORRIRIA.Helper_Classes
{
    internal static class UICommonHelperMethods
    {
        /// <summary>The names of the repository folder and its parents below the hidden root, from the top down, separated by backslashes.</summary>
        public static string GetFullDirectoryPath(Directory directory)
        {
            var names = new List<string>();
            for (Directory folder = directory; folder != null && folder.Parent != null; folder = folder.Parent)
                names.Insert(0, folder.Name);
            return string.Join("\\", names);
        }
    }
}
