/*
 * Keeps one display unit shared by the selected child views of a report, works out which units can
 * be offered for that selection, and exposes them as a list plus one command per unit. A
 * PropertyObserver on each child's Unit and IsSelected, Add and Remove changes of the report
 * collection, and weak change events from Preferences.EngineeringUnits all lead into
 * RecalculateUnits. That method rebuilds the offered units and commands, then writes the resulting
 * Unit back through the Unit setter. The _isUpdating and _isChangingUnit flags stop that
 * write-back, and the pushes to child views, from re-entering the recalculation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using VelleNix;
using VelleNix.Units;
using MTControls.Helpers;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.DSViewStates;
using Microsoft.Research.DynamicDataDisplay.Navigation;
using MTCommon;


namespace LORRIRIA.Reports.Grid.Models
{
    public class ReportUnitViewModel : NotifyPropertyChangedBase, IWeakEventListener
    {

        #region Reference Unit

        private DataViewChildrenCollection _report;


        private bool _unitValid;
        /// <summary>
        /// True once a recalculation finds at least one unit to offer, false when it finds none.
        /// Notification is raised only when the value actually changes.
        /// </summary>
        public bool UnitValid
        {
            get { return _unitValid; }
            set
            {
                if (_unitValid != value)
                {
                    _unitValid = value;
                    OnPropertyChanged(ch.A(-1120421530));
                }
            }
        }

        private bool _isChangingUnit;
        private bool _isUpdating;
        private Unit _Unit;
        private ObjectCollection _PotentialUnitCommands;
        private Collection<Unit> _rPotentialUnits;


        /// <summary>
        /// Assigning a unit from outside a recalculation pushes it to every selected view of the
        /// report. Assigning null, or assigning during RecalculateUnits, pushes nothing.
        /// </summary>
        public Unit Unit
        {
            get { return _Unit; }
            set
            {
                // _isChangingUnit is set while the push to the views runs, so any nested
                // assignment triggered by those views is ignored.
                if (ReferenceEquals(value, _Unit) || _isChangingUnit)
                    return;

                _isChangingUnit = true;

                _Unit = value;

                if (Unit != null)
                {

                    if (!_isUpdating)
                    {
                        foreach (var view in _report.SelectedItems)
                            view.Unit = value;
                    }

                }

                OnPropertyChanged(ch.A(-1120513878));

                _isChangingUnit = false;


                // Runs after the flag is cleared. When this assignment came from RecalculateUnits
                // itself, _isUpdating is still set and the call returns at once.
                RecalculateUnits();

            }
        }

        public ReadOnlyCollection<Unit> PotentialUnits
        {
            // Each call wraps the current list in a new read-only view; the list is not copied.
            get { return new ReadOnlyCollection<Unit>(_rPotentialUnits); }
        }


        public ObjectCollection PotentialUnitCommands
        {
            get { return _PotentialUnitCommands; }
            set
            {
                if (value == _PotentialUnitCommands) return;
                _PotentialUnitCommands = value;
                OnPropertyChanged(ch.A(-1120421514));
            }
        }

        public Collection<Unit> rPotentialUnits
        {
            get { return _rPotentialUnits; }
            set
            {
                if (value == _rPotentialUnits) return;
                _rPotentialUnits = value;
                OnPropertyChanged(ch.A(-1120421550));
            }
        }


        #region observers

        readonly Dictionary<ViewStateBase, PropertyObserver<ViewStateBase>> _observer =
            new Dictionary<ViewStateBase, PropertyObserver<ViewStateBase>>();


        private void AddProviders(IEnumerable<ViewStateBase> children)
        {
            foreach (var view in children)
            {
                // Dictionary.Add throws if the same view is registered twice.
                _observer.Add(view, new PropertyObserver<ViewStateBase>(view)
                    .RegisterHandler(p => p.Unit,
                        v => ViewUnitChanged(v))
                    .RegisterHandler(p => (object) p.IsSelected,
                        v => ViewUnitChanged(v)));
            }

            RecalculateUnits();
        }

        private void ViewUnitChanged(ViewStateBase view)
        {
            if (!_isUpdating)
                RecalculateUnits();
        }


        private void RemoveProviders(IEnumerable<ViewStateBase> children)
        {
            foreach (var view in children)
            {
                // The indexer throws KeyNotFoundException for a view that was never registered.
                _observer[view].UnregisterHandler(p => p.Unit);
                _observer[view].UnregisterHandler(p => (object) p.IsSelected);
                _observer.Remove(view);
            }

            RecalculateUnits();
        }

        static readonly string UnitAssemblyName = typeof(Unit).Assembly.GetName().Name;


        void _providers_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    AddProviders(e.NewItems.OfType<ViewStateBase>());
                    return;

                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    RemoveProviders(e.OldItems.OfType<ViewStateBase>());
                    return;

                // Other actions such as Reset, Replace or Move only break into an attached
                // debugger; observers are not updated.
                default:
                    if (Debugger.IsAttached)
                        Debugger.Break();
                    break;
            }
        }
        #endregion


        #endregion

        IEnumerable<ViewStateBase> SelectedItems
        {
            // Deferred query: it re-reads IsSelected each time it is enumerated, so every use
            // inside RecalculateUnits sees the current selection.
            get { return _report.Where(a => a.IsSelected); }
        }

        /// <summary>
        /// Always returns true, including when it returns early because a recalculation is already
        /// running.
        /// </summary>
        private bool RecalculateUnits()
        {
            if (_isUpdating)
                return true;


            try
            {
                _isUpdating = true;


                var potentialUnits = new List<Unit>();

                var selectedItems = SelectedItems;


                List<EngineeringUnit> allChannelUnits = new List<EngineeringUnit>();


                // Only datasets whose device has engineering units enabled for their channel add
                // channel units.
                var dataSets = _report.OfType<DatasetViewState>().Where(a => a.Dataset.Device.IsEngineeringUnitEnabled(a.ChannelIndex));

                if (dataSets.Any())
                {
                    // Channel units are gathered only when all selected items share one base-unit
                    // type. An empty selection gives a group count of zero and skips this step.
                    if (selectedItems.Select(a => a.ViewBaseUnit.Type).GroupBy(a => a).Count() == 1)
                    {
                        var channelUnits = dataSets.Select(dev => dev.Channel.EngineeringUnit);
                        // A channel unit is dropped when Preferences.EngineeringUnits already
                        // holds one with the same reference unit that IsSimilar matches.
                        var enabledUnit = channelUnits.Where(a => !Preferences.EngineeringUnits.Any(e => a.ReferenceUnit == e.ReferenceUnit && a.IsSimilar(e,false)));
                        foreach (var unit in enabledUnit)
                        {
                            if (!allChannelUnits.Any(e => e.Equals(unit)))
                                allChannelUnits.Add(unit);
                        }
                            
                    }


                }


                if (selectedItems.Count() > 0)
                {
                    //if number of selected items is greater than one we take the conversions of the first selected item 
                    // and intersect them with all the rest of the items
                    if (selectedItems.All(a => a.ViewBaseUnit.Base==UnitBase.Time))
                    {
                        var viewFirst = selectedItems.First();
                        potentialUnits.AddRange(viewFirst.ViewBaseUnit.AllConversionsWithRateUnits());
                        foreach (var unit in allChannelUnits)
                        {
                            //adding calculates engineering units
                            potentialUnits.Add(unit);
                            if (!(unit.ReferenceUnit is RateUnit))
                                potentialUnits.AddRange(RateUnit.GetRateUnits(unit));
                        }
                    }

                    else
                    {

                    foreach (var unit in selectedItems.SelectMany(a => a.ViewBaseUnit.AllConversionsEU()))
                    {
                        if (!potentialUnits.Contains(unit))
                            potentialUnits.Add(unit);
                    }

                    // Intersecting the union with each item's conversions keeps only units common
                    // to all of them. For example, with conversions {x,y,z} and {y,z,w}, the union
                    // {x,y,z,w} becomes {x,y,z} and then {y,z}.
                    foreach (var item in selectedItems.Select(a => a.ViewBaseUnit.AllConversionsEU()).ToList())
                    {
                        potentialUnits = potentialUnits.Intersect(item).ToList();

                    }
                    potentialUnits.AddRange(allChannelUnits);
                    }

                }
                
                // With nothing to offer, the list is emptied, the unit is marked invalid and Unit
                // is cleared. The command list is left as it was.
                if (potentialUnits.Count == 0)
                {
                    rPotentialUnits = new Collection<Unit>(potentialUnits);
                    UnitValid = false;
                    Unit = null;
                    Console.WriteLine(ch.A(-1120421575));
                    return true;
                }

             
                // If any selected dataset has a temperature base but its device's thermocouple
                // type is not a temperature type, engineering-type units are removed from the
                // offer.
                if (selectedItems.OfType<DatasetViewState>().Any(a => a.ViewBaseUnit.Type == UnitType.Temperature && !a.Dataset.Device.ThermocoupleType.IsTemperature()))
                {
                    potentialUnits = potentialUnits.Where(a => !(a.Type == UnitType.EngineeringType)).ToList();
                        
                }


                rPotentialUnits = new Collection<Unit>(potentialUnits);

                PotentialUnitCommands.Clear();


                foreach (var unit in rPotentialUnits)
                {
                    // A per-iteration copy is captured so that each command sets its own unit.
                    var insideUnit = unit;
                    var cmd = new CommandViewModel(new RelayCommand(a => { Unit = insideUnit; }),
                        insideUnit.Description);

                    PotentialUnitCommands.Add(cmd);
                }


                UnitValid = true;



                var newUnit = new TypeComparer<Unit>();

                // Feeds the current units of the selected items to TypeComparer and takes its
                // Value as the shared unit. Because _isUpdating is set, this assignment does not
                // push back to the views.
                newUnit.Recalculate(SelectedItems.Select(a => a.Unit));

                Unit = newUnit.Value;

                Console.WriteLine(ch.A(-1120421630) + Unit);
                return true;
            }
            finally
            {
                _isUpdating = false;
            }
        }
        /// <summary>
        /// Rebuilds the units and then raises the same notification as the rPotentialUnits setter.
        /// </summary>
        public void RefreshLocalization()
        {
            RecalculateUnits();

            OnPropertyChanged(ch.A(-1120421550));
        }

        /// <summary>
        /// Called for changes to Preferences.EngineeringUnits. Returning true tells the weak event
        /// manager the event was handled.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            RecalculateUnits();
            return true;
        }

        public ReportUnitViewModel(DataViewChildrenCollection report)
        {
            _report = report;
            // Both collections must exist before AddProviders, because its RecalculateUnits call
            // clears and fills them.
            _PotentialUnitCommands = new ObjectCollection();
            _rPotentialUnits = new Collection<Unit>();
            _report.CollectionChanged += _providers_CollectionChanged;
            AddProviders(_report);
            System.Collections.Specialized.CollectionChangedEventManager.AddListener(Preferences.EngineeringUnits, this); // Manage Engineering Units changes the units offered
        }
    }
}
