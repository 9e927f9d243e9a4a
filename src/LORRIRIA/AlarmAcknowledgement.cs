/*
 * Holds the data and view models for acknowledging an alarm: an action name with free-text
 * comments, plus named comment templates that can fill those comments.
 * AlarmAcknowledgementCommentTemplateVM edits a list of templates built from
 * Preferences.AlarmCommentTemplates. Its add and delete commands keep a template selected.
 * AlarmAcknowledgementVM wraps one AlarmAcknowledgement and offers the
 * Preferences.AlarmCommentTemplates collection itself as the choices. Choosing a template there
 * copies its text into Comments, which the user may then edit.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using MTCommon;
using MTCommon.Extensions;
using MTControls;
using MTControls.Helpers;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Reports;

namespace LORRIRIA
{
    public class AlarmAcknowledgement : NotifyPropertyChangedBase
    {
        private string _actionName;
        private string _comments;

        public string ActionName
        {
            get { return _actionName; }
            set
            {
                // Equal values return early, so bindings are notified only of real changes; the
                // static Equals handles a null on either side.
                if (Equals(_actionName, value)) return;
                _actionName = value;
                OnPropertyChanged("ActionName");
            }
        }

        public string Comments
        {
            get { return _comments; }
            set
            {
                if (Equals(_comments, value)) return;
                _comments = value;
                OnPropertyChanged("Comments");
            }
        }
    }

    /// <summary>
    /// Of the classes here, only the template type is marked serializable; this is the element type
    /// of Preferences.AlarmCommentTemplates.
    /// </summary>
    [Serializable]
    public class AlarmAcknowledgementCommentTemplate : NotifyPropertyChangedBase
    {
        private string _name;
        private string _comments;
 
        public string Name
        {
            get { return _name; }
            set
            {
                if (Equals(_name, value)) return;
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        public string Comments
        {
            get { return _comments; }
            set
            {
                if (Equals(_comments, value)) return;
                _comments = value;
                OnPropertyChanged("Comments");
            }
        }
    }

    public class AlarmAcknowledgementCommentTemplateVM : NotifyPropertyChangedBase, ISelectedItem<AlarmAcknowledgementCommentTemplate>, IAddRemove
    {
        private AlarmAcknowledgementCommentTemplate _selectedTemplate;
        private readonly ObservableCollection<AlarmAcknowledgementCommentTemplate> _items;
        private readonly RelayCommand _addCommand;
        private readonly RelayCommand _deleteCommand;
        private bool _addOnLoad;

        public AlarmAcknowledgementCommentTemplateVM()
        {
            // Items is filled from what DeepCopy returns for the preference collection. The first
            // template becomes selected, or null when there are none.
            _items = new ObservableCollection<AlarmAcknowledgementCommentTemplate>(Preferences.AlarmCommentTemplates.DeepCopy());
            SelectedItem = _items.FirstOrDefault();
            _addCommand = new RelayCommand(AddTemplate);
            // Delete is enabled through CanDeleteTemplate only while a template is selected.
            _deleteCommand = new RelayCommand(DeleteTemplate, CanDeleteTemplate);
        }

        /// <summary>
        /// A plain flag with no change notification, and nothing in this class reads it.
        /// </summary>
        public bool AddOnLoad
        {
            get { return _addOnLoad; }
            set { _addOnLoad = value; }
        }

        public bool CanEdit
        {
            get { return SelectedItem != null; }
        }

        public RelayCommand AddCommand
        {
            get { return _addCommand; }
        }
        public RelayCommand RemoveCommand
        {
            get { return _deleteCommand; }
        }

        void AddTemplate(object obj)
        {
            var template = new AlarmAcknowledgementCommentTemplate();
            // A new template starts with the localized default name from Resources and no
            // comments. It is selected at once so it can be edited.
            template.Name = Resources.NewAlarmTemplate;
            Items.Add(template);
            SelectedItem = template;
        }
        bool CanDeleteTemplate(object obj)
        {
            return (SelectedItem != null);
        }
        void DeleteTemplate(object obj)
        {
            var template = SelectedItem;
            // The index is read before removal, because afterwards the template is no longer in
            // Items.
            var index = Items.IndexOf(SelectedItem);
            Items.Remove(template);
            // After removal, the selection moves to the item that took the deleted one's place, or
            // to the new last item when the deleted one was last. For example, from A,B,C:
            // deleting C selects B, deleting A selects B, and deleting the only template selects
            // null.
            if (index > Items.Count - 1 || Items.Count == 0)
                SelectedItem = Items.LastOrDefault();
            else SelectedItem = Items[index];
        }

        public AlarmAcknowledgementCommentTemplate SelectedItem
        {
            get { return _selectedTemplate; }
            set
            {
                if (Equals(_selectedTemplate, value)) return;

                _selectedTemplate = value;

                OnPropertyChanged("SelectedItem");
                // CanEdit is derived from SelectedItem, so both are announced together.
                OnPropertyChanged("CanEdit");
            }
        }

        public ObservableCollection<AlarmAcknowledgementCommentTemplate> Items
        {
            get { return _items; }
        }
    }

    public class AlarmAcknowledgementVM : ViewModelViewServiceBase
    {
        private AlarmAcknowledgement _acknowledgement;
        private AlarmAcknowledgementCommentTemplate _selectedCommentTemplate;

        public AlarmAcknowledgementVM(ViewService service)
            : base(service)
        {
            // Each view model owns a fresh, empty AlarmAcknowledgement, and Action and Comments
            // read and write through it.
            _acknowledgement = new AlarmAcknowledgement();
        }

        public string Action
        {
            get { return _acknowledgement.ActionName; }
            set
            {
                // There is no equality check here, so every set raises Action even when the value
                // is unchanged; the inner object raises its own ActionName notice separately.
                _acknowledgement.ActionName = value;
                OnPropertyChanged("Action");
            }
        }

        public string Comments
        {
            get { return _acknowledgement.Comments; }
            set
            {
                _acknowledgement.Comments = value;
                OnPropertyChanged("Comments");
            }
        }

        public ObservableCollection<AlarmAcknowledgementCommentTemplate> CommentTemplates
        {
            // Returns the preference collection itself rather than a separate list, unlike
            // AlarmAcknowledgementCommentTemplateVM.Items.
            get { return Preferences.AlarmCommentTemplates; }
        }

        public AlarmAcknowledgementCommentTemplate SelectedTemplate
        {
            get { return _selectedCommentTemplate; }
            set
            {
                if (Equals(_selectedCommentTemplate, value)) return;
                _selectedCommentTemplate = value;
                // Picking a template overwrites Comments with its text, while clearing the
                // selection to null keeps the current comments. Selecting the same template again
                // is stopped by the early return, so it will not restore text the user has since
                // edited.
                if (_selectedCommentTemplate != null)
                    Comments = _selectedCommentTemplate.Comments;
                OnPropertyChanged("SelectedTemplate");
            }
        }
    }
}
