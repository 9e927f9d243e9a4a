/*
 * Directory view model for the hidden root folder: it keeps all dataset-folder behaviour from its
 * base and only supplies its own folder icon and reports itself as a root.
 */
using System;
using System.Windows;
using LORRIRIA.Database;
using System.Transactions;
using MTControls;
using LORRIRIA.Properties;
using LORRIRIA.Helper_Classes;
using MTControls.Helpers;
using LORRIRIA.Security;

namespace LORRIRIA.DirectoryClasses
{
    public partial class DSHiddenRootDirectoryViewModel : DSDirectoryViewModel
    {
        protected override Uri IconURI
        {
            get
            {
                return new Uri("pack://application:,,,/Resources/Folders/FolderHidden.png", UriKind.Absolute);
            }
        }
        public override bool IsRoot
        {
            get
            {
                return true;
            }
        }
    }
}
