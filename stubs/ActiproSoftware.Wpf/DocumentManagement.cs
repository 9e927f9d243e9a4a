// Stand-in for ActiproSoftware's WPF shared library: the list of recently opened documents.
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ActiproSoftware.Windows.DocumentManagement
{
    /// <summary>
    /// A document by its location.
    /// </summary>
    public class DocumentReference
    {
        public DocumentReference(Uri location)
        {
            Location = location;
        }

        public Uri Location { get; }

        public string Name
        {
            get { return Path.GetFileName(Location.IsAbsoluteUri ? Location.LocalPath : Location.OriginalString); }
        }
    }

    /// <summary>
    /// Keeps the most recently opened documents, newest first, and saves them as XML.
    /// </summary>
    public class RecentDocumentManager
    {
        public int MaxDocumentCount { get; set; } = 10;

        public ObservableCollection<DocumentReference> Documents { get; } = new ObservableCollection<DocumentReference>();

        /// <summary>
        /// Puts a document at the head of the list.
        /// </summary>
        public void NotifyDocumentOpened(Uri location)
        {
            foreach (var same in Documents.Where(d => d.Location == location).ToList())
                Documents.Remove(same);
            Documents.Insert(0, new DocumentReference(location));
            while (Documents.Count > MaxDocumentCount)
                Documents.RemoveAt(Documents.Count - 1);
        }

        public string Serialize()
        {
            return new XElement("RecentDocuments", Documents.Select(d => new XElement("Document", d.Location.OriginalString))).ToString();
        }

        public void Deserialize(string xml)
        {
            Documents.Clear();
            foreach (XElement document in XElement.Parse(xml).Elements("Document"))
                Documents.Add(new DocumentReference(new Uri(document.Value, UriKind.RelativeOrAbsolute)));
        }
    }
}
