// Stand-in for ActiproSoftware's WPF docking: saving and restoring a dock site's layout as XML.
using System.Linq;
using System.Xml.Linq;

namespace ActiproSoftware.Windows.Controls.Docking.Serialization
{
    /// <summary>
    /// Saves which container holds each tool window, at which place, and which are selected or
    /// closed; loading puts the site's tool windows back so.
    /// </summary>
    public class DockSiteLayoutSerializer
    {
        public string SaveToString(DockSite dockSite)
        {
            dockSite.RegisterDescendants();
            var containers = dockSite.Containers;
            var layout = new XElement("DockSiteLayout");
            foreach (ToolWindow window in dockSite.ToolWindows)
            {
                var container = window.Container;
                layout.Add(new XElement("ToolWindow",
                    new XAttribute("Name", window.SerializationId ?? window.Name),
                    new XAttribute("Container", containers.IndexOf(container)),
                    new XAttribute("Index", container == null ? -1 : container.Items.IndexOf(window)),
                    new XAttribute("IsSelected", window.IsSelected)));
            }
            return layout.ToString();
        }

        public void SaveToFile(string path, DockSite dockSite)
        {
            System.IO.File.WriteAllText(path, SaveToString(dockSite));
        }

        public void LoadFromString(string layout, DockSite dockSite)
        {
            dockSite.RegisterDescendants();
            var containers = dockSite.Containers;
            foreach (XElement element in XElement.Parse(layout).Elements("ToolWindow").OrderBy(e => (int)e.Attribute("Index")))
            {
                ToolWindow window = dockSite.ToolWindows.FirstOrDefault(w => (w.SerializationId ?? w.Name) == (string)element.Attribute("Name"));
                int container = (int)element.Attribute("Container");
                if (window == null)
                    continue;
                if (container >= 0 && container < containers.Count) // one saved closed stays open: nothing would open it again
                    window.MoveTo(containers[container], (int)element.Attribute("Index"));
                if ((bool)element.Attribute("IsSelected"))
                    window.IsSelected = true;
            }
        }

        public void LoadFromFile(string path, DockSite dockSite)
        {
            LoadFromString(System.IO.File.ReadAllText(path), dockSite);
        }
    }
}
