/*
 * Backs the report's math channel panel. It mirrors the math channels found among the report's
 * children into AvailableMathChannels, adds clones of template channels picked in a selection
 * dialog, and removes the selected channel from the report. Selecting a channel builds an editor
 * view model chosen by the channel's runtime type and publishes it through SelectedMathChannelVM.
 * Adding and removing both change the report's Children first, then update the list, move the
 * selection and write an audit trail entry.
 */
using VelleNix.Units;
using MTCommon;
using MTControls.Helpers;
using LORRIRIA.Controls;
using LORRIRIA.Properties;
using LORRIRIA.Security;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace LORRIRIA.Reports.DSViewStates
{
    public class MathChannelPropertiesVM : NotifyPropertyChangedBase
    {
        /// <summary>
        /// These templates are shared by all instances and built once, when the type initializes.
        /// Every non-abstract subclass of ViewStateMathChannel in its assembly is created through
        /// its public parameterless constructor, since the arguments are null, and the list is
        /// sorted by Title. A subclass without such a constructor makes the type initializer throw.
        /// DoAddChannel clones what is picked, so these instances only feed the dialog and never
        /// enter a report.
        /// </summary>
        private static ObservableCollection<ViewStateMathChannel> _AllMathChannels = new ObservableCollection<ViewStateMathChannel>(
            (from a in Assembly.GetAssembly(typeof(ViewStateMathChannel)).GetTypes().Where(a => a.IsSubclassOf(typeof(ViewStateMathChannel)) && !a.IsAbstract).ToList()
             select Activator.CreateInstance(a,BindingFlags.Public | BindingFlags.Instance, null, null, System.Threading.Thread.CurrentThread.CurrentCulture) as ViewStateMathChannel).OrderBy(a => a.Title));

        /// <summary>
        /// Kept in step with the report by UpdateMathChannels, which edits it in place.
        /// </summary>
        private ObservableCollection<ViewStateMathChannel> _AvailableMathChannels = new ObservableCollection<ViewStateMathChannel>();

        private ViewStateMathChannel _SelectedMathChannel;

        private List<ViewStateMathChannel> _toAddMathChannels = new List<ViewStateMathChannel>();

        private RelayCommand _ManageMathChannelsCommand;

        private RelayCommand _RemoveMathChannelCommand;

        private string _Title;

        private AveragingMode _SelectedAveragingMode;

        private MTReport _report;
        private IMathChannelVM<ViewStateMathChannel> _selectedMathChannelVM;





        #region Constructor

        public MathChannelPropertiesVM(MTReport report)
        {
            _report = report;
            ManageMathChannelsCommand = new RelayCommand(DoAddChannel);
            RemoveMathChannelCommand = new RelayCommand(DoRemoveChannel, CanRemoveChannel);
            // Copied once, because the setter is private and nothing else assigns it.
            Title = _report.Title;
            // Fills AvailableMathChannels from the report. No channel is selected yet, so
            // SelectedMathChannelVM stays null until one is chosen.
            UpdateMathChannels();
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// The currently selected math channels.
        /// </summary>
        public ViewStateMathChannel SelectedMathChannel
        {
            get { return _SelectedMathChannel; }
            set
            {
                if (value == _SelectedMathChannel)
                {
                    return;
                }
                _SelectedMathChannel = value;
                if(_SelectedMathChannel != null)
                {
                    // Snapshot of the report's dataset channels at selection time. The editor
                    // works from this list, so dataset channels added to the report later only
                    // show after reselecting.
                    var allChannels = _report.Children.OfType<DatasetViewState>().ToList();

                    // Checks run in order: SingleMathChannel, then HumidityRatioMathChannel, then
                    // DSViewStateMultiMathChannel. A new editor VM is built on each change of
                    // selection, so no editor state carries over between selections.
                    if (_SelectedMathChannel is SingleMathChannel)
                    {
                        SelectedMathChannelVM = new SingleChannelMathChannelVM(_SelectedMathChannel as SingleMathChannel, allChannels);
                    }
                    else if (_SelectedMathChannel is HumidityRatioMathChannel)
                    {
                        SelectedMathChannelVM = new HumidityRatioMathChannelVM(_SelectedMathChannel as HumidityRatioMathChannel, allChannels);
                    }
                    else if (_SelectedMathChannel is DSViewStateMultiMathChannel)
                    {
                        SelectedMathChannelVM = new MultiChannelMathChannelVM(_SelectedMathChannel as DSViewStateMultiMathChannel, allChannels);
                    }
                }
                else
                    SelectedMathChannelVM = null; // the last one removed: its panel goes with it
                

                OnPropertyChanged(nameof(SelectedMathChannel));
                OnPropertyChanged("ZeeStatisticsVisibility");
            }
        }

        /// <summary>
        /// Gets the command used to open the manage math channels dialog.
        /// </summary>
        public RelayCommand ManageMathChannelsCommand
        {
            get { return _ManageMathChannelsCommand; }
            private set { _ManageMathChannelsCommand = value; }
        }

        /// <summary>
        /// Gets the command used to remove a math channel.
        /// </summary>
        public RelayCommand RemoveMathChannelCommand
        {
            get { return _RemoveMathChannelCommand; }
            private set { _RemoveMathChannelCommand = value; }
        }


        /// <summary>
        /// The math channels of the report.
        /// </summary>
        public ObservableCollection<ViewStateMathChannel> AvailableMathChannels
        {
            get { return _AvailableMathChannels; }
            set
            {
                if (value == _AvailableMathChannels)
                {
                    return;
                }
                _AvailableMathChannels = value;
                OnPropertyChanged(nameof(AvailableMathChannels));
            }
        }

        /// <summary>
        /// The title of the report.
        /// </summary>
        public string Title
        {
            get { return _Title; }
            private set { _Title = value; }
        }

        /// <summary>
        /// The Full Sci Averaging Mode
        /// </summary>
        public AveragingMode SelectedAveragingMode
        {
            get
            {
                return _SelectedAveragingMode;
            }
            set
            {
                if (value == _SelectedAveragingMode)
                {
                    return;
                }
                _SelectedAveragingMode = value;
                OnPropertyChanged(nameof(SelectedAveragingMode));
            }
        }

        public IMathChannelVM<ViewStateMathChannel> SelectedMathChannelVM
        {
            get { return _selectedMathChannelVM; }
            set
            {
                if(_selectedMathChannelVM != value)
                {
                    _selectedMathChannelVM = value;
                    OnPropertyChanged(nameof(SelectedMathChannelVM));
                }
            }
        }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Updates the available math channels collection.
        /// </summary>
        private void UpdateMathChannels()
        {
            ViewStateMathChannel cgen = null;
            // This query is deferred, so each Contains call below enumerates the report's Children
            // again and sees their current content.
            var mathChannels = _report.Children.OfType<ViewStateMathChannel>();

            foreach (ViewStateMathChannel c in mathChannels)
            {
                cgen = c;
                if (AvailableMathChannels.Contains(cgen))
                {
                    continue;
                }
                AvailableMathChannels.Add(cgen);
            }

            // This pass drops entries no longer in the report. It iterates a ToList copy because
            // removing from the ObservableCollection while enumerating it would throw. Example:
            // with list [A, B] and report [B, C], the first pass appends C to give [A, B, C], and
            // this pass removes A to give [B, C].
            foreach (ViewStateMathChannel c in AvailableMathChannels.ToList())
            {
                if (!mathChannels.Contains(c))
                {
                    AvailableMathChannels.Remove(c);
                }
            }
        }

        /// <summary>
        /// The command needs a non-empty list and a current selection, because DoRemoveChannel
        /// dereferences SelectedMathChannel.
        /// </summary>
        private bool CanRemoveChannel(object a)
        {
            return AvailableMathChannels.Count > 0 && SelectedMathChannel != null;
        }

        /// <summary>
        /// Removes a math channel from the report.
        /// </summary>
        /// <param name="a_obj"></param>
        private void DoRemoveChannel(object a_obj)
        {
            // Order matters. The channel leaves the report first, and the audit entry reads
            // SelectedMathChannel.Title while it is still selected. Only then is the list entry
            // removed and the selection moved.
            _report.Children.Remove(SelectedMathChannel as ViewStateBase);
            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.RemovedMathChannelFromReportFormat, SelectedMathChannel.Title, _report.Title));
            AvailableMathChannels.Remove(SelectedMathChannel);
            // Moves to the first remaining channel, or to null when the list is empty, which also
            // clears SelectedMathChannelVM through the setter.
            SelectedMathChannel = AvailableMathChannels.FirstOrDefault();
        }

        /// <summary>
        /// Adds a math channel to the report.
        /// </summary>
        /// <param name="obj"></param>
        private void DoAddChannel(object obj)
        {
            // The command parameter is optional: a Window becomes the dialog owner, and anything
            // else is ignored.
            Window owner = obj as Window;

            ListSelectionDialog dialog = new ListSelectionDialog(_AllMathChannels ,Resources.AddMathChannel);
            if (owner != null)
            {
                dialog.Owner = owner;
            }

            if (dialog.ShowDialog().Value)
            {
                // Each picked template is cloned and added in turn. UpdateMathChannels appends the
                // clone, selecting it builds its editor, and the audit entry names it. When
                // several are picked, the last clone ends up selected.
                foreach (ViewStateMathChannel selected in dialog.SelectedItems.OfType<ViewStateMathChannel>())
                {
                    // We clone the math channel because we don't want one, defined from the collection to be added
                    // I.E. we don't want to alter the default math channels
                    ViewStateMathChannel clone = selected.Clone();
                    _report.Children.Add(clone);
                    UpdateMathChannels();
                    SelectedMathChannel = clone;
                    Secure.WriteToAuditTrail(string.Format(AuditTrailRes.AddedMathChannelToReport, clone.Title, _report.Title));
                }
            }
        }

        #endregion
    }
}
