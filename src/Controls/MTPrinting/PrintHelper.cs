/*
 * Printing utilities. GetPrintSize takes page dimensions from a print ticket and swaps width and
 * height unless the ticket is portrait. PrintPreview writes a paginator into an XPS package held
 * in memory and shows the result in a modal DocumentViewer window owned by the caller's window.
 * The package is registered in PackageStore under a fixed URI before the XpsDocument that names
 * that URI is created. It is removed once the viewer window closes, while the stream and package
 * stay open until then.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using LORRIRIA.Reports.Grid;

namespace LORRIRIA.Printing
{
    public static class PrintHelper
    {
        public static Size GetPrintSize(PrintTicket printTicket)
        {
            // Missing media dimensions become 0. A null or non-portrait orientation takes the
            // swapped branch.
            if (printTicket.PageOrientation == PageOrientation.Portrait)
            {
                return new Size(printTicket.PageMediaSize.Width.GetValueOrDefault(), printTicket.PageMediaSize.Height.GetValueOrDefault());
            }

            return new Size(printTicket.PageMediaSize.Height.GetValueOrDefault(),
                            printTicket.PageMediaSize.Width.GetValueOrDefault());
        }

        public static void PrintPreview(Window owner, DocumentPaginator data)
        {
            using (var stream = new MemoryStream())
            using (var package = Package.Open(stream, FileMode.Create, FileAccess.ReadWrite))
            {
                const string inMemoryPackageName = @"memorypackage://inmemory.xps";
                var packageUri = new Uri(inMemoryPackageName);
                // The XpsDocument resolves its parts through this registration; because the URI is
                // fixed, only one preview can be registered at a time.
                PackageStore.AddPackage(packageUri, package);
                var doc = new XpsDocument(package, CompressionOption.Maximum, inMemoryPackageName);
                var writer = XpsDocument.CreateXpsDocumentWriter(doc);
                var ticket = new PrintTicket();
                // The ticket's media size follows the paginator's own PageSize, not any printer
                // setting.
                ticket.PageMediaSize = new PageMediaSize(data.PageSize.Width, data.PageSize.Height);
                // Grid paginators for MTDataGridRow are wrapped in StandardGridPaginator before
                // writing; any other paginator is written as is.
                if (data is GridPaginator<MTDataGridRow>) //test if grid data
                    writer.Write(new StandardGridPaginator<MTDataGridRow>(data as GridPaginator<MTDataGridRow>), ticket);
                else
                    writer.Write(data, ticket);

                // The viewer reads pages from the sequence through the package, so the package
                // must remain open and registered while the window is shown.
                FixedDocumentSequence fds = doc.GetFixedDocumentSequence();
                doc.Close();

                var win = new Window();
                win.Content = new DocumentViewer { Document = fds };
                win.Owner = owner;
                win.ShowDialog();
                PackageStore.RemovePackage(packageUri);
            }
        }
    }
}
