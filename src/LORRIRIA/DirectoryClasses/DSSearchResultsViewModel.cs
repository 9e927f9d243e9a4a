/*
 * Directory view model that shows search results instead of a stored folder: its datasets come
 * from the SearchSets collection that callers assign, its name is held locally, and it refuses
 * child folders, new folders and copies into it.
 */
using System;
using System.Collections.ObjectModel;
using LORRIRIA.Database;
using MTControls.Helpers;
using System.Windows;
using LORRIRIA.Reports;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;

namespace LORRIRIA.DirectoryClasses
{
    public partial class DSSearchResultsViewModel : DSDirectoryViewModel
    {
        String _Name;
        ObservableCollection<DatasetPreviewViewModel> _SearchSets;

        public override string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                if (value == _Name) return;
                _Name = value;
                OnPropertyChanged("Name");
            }
        }
        public CommandsViewModel ChildCommands
        {
            get { return _childCommands; }
        }
        protected override DBDirectoryViewModel CreateViewModelChild(Database.Directory child)
        {
            throw new NotImplementedException(ExceptionsRes.CannotHaveChildren);
        }
        public override bool CanAddFolder
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// There is no backing folder here, and because this hides rather than overrides the base
        /// member, code holding a base-typed reference still gets the base value.
        /// </summary>
        public new DSDirectory Directory
        {
            get
            {
                return null;
            }
        }
        public ObservableCollection<DatasetPreviewViewModel> SearchSets
        {
            get { return _SearchSets; }
            set
            {
                if (value == _SearchSets)
                    return;
                _SearchSets = value;
                OnPropertyChanged("SearchSets");
                // Datasets wraps SearchSets, so it is raised as well to keep bindings to both in
                // step.
                OnPropertyChanged("Datasets");
            }
        }
        public override ReadOnlyObservableCollection<DatasetPreviewViewModel> Datasets
        {
            get
            {
                // SearchSets must be set before this is read, because the wrapper constructor
                // rejects a null collection; each read returns a new wrapper over the same list.
                return new ReadOnlyObservableCollection<DatasetPreviewViewModel>(_SearchSets);
            }
        }
        public override bool CanCopyHere(DirectoryViewModel folder)
        {
            return false;
        }
    }
}
