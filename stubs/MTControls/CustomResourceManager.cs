// Stand-in for the maker's MTControls library: CustomResourceManager, the resource manager that the
// program's generated resource classes read their strings through.
using System.Reflection;
using System.Resources;

namespace MTControls
{
    /// <summary>
    /// Reads the embedded .resources named by its base name from the given assembly.
    /// </summary>
    public class CustomResourceManager : ResourceManager
    {
        public CustomResourceManager(string baseName, Assembly assembly)
            : base(baseName, assembly)
        {
        }
    }
}
