using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using MTCommon;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// Relays changes from the child collection and from each child view state to overridable
    /// hooks.
    /// </summary>
    public abstract class ObservableChildrenBase : NotifyPropertyChangedBase
    {
        private DataViewChildrenCollection _children;

        protected abstract void OnChildrenPropertyChanged(object sender, PropertyChangedEventArgs e);

        public DataViewChildrenCollection Children
        {
            get { return _children; }
            protected set
            {
                // Assigning the same instance does nothing, which keeps handlers from being
                // attached twice.
                if (_children == value)
                    return;
                // Handlers are removed from the old collection first, so its events no longer
                // reach this object.
                Detach();
                _children = value;
                if (_children == null)
                    return;
                _children.CollectionChanged += Children_CollectionChanged;
                ((INotifyPropertyChanged)_children).PropertyChanged += Children_pPropertyChanged;
                foreach (var item in _children)
                    item.PropertyChanged += View_PropertyChanged;
                // Items already in the new collection are reported as added. An empty collection
                // raises nothing.
                if (_children.Count > 0)
                    OnViewStateAdded(_children.ToList());
            }
        }

        private void Children_pPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnChildrenPropertyChanged(sender, e);
        }

        /// <remarks>
        /// Listens for item changes in the Children collection to determine if we need
        /// to add or remove a property changed listener.
        /// </remarks>
        void Children_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // A Replace change fills both NewItems and OldItems, so both branches can run for one
            // event.
            if (e.NewItems != null)
            {
                var newItems = e.NewItems.Cast<ViewStateBase>().ToList();
                foreach (var item in newItems)
                {
                    item.PropertyChanged += new PropertyChangedEventHandler(View_PropertyChanged);

                }

                if (newItems.Count > 0)
                    OnViewStateAdded(newItems);
            }
            if (e.OldItems != null)
            {
                var oldItems = e.OldItems.Cast<ViewStateBase>().ToList();
                foreach (var item in oldItems)
                {
                    // A new delegate built on the same method and target matches the one added, so
                    // this removes it.
                    item.PropertyChanged -= new PropertyChangedEventHandler(View_PropertyChanged);
                }
                if (oldItems.Count > 0)
                    OnViewStateRemoved(oldItems);
            }
        }

        private void OnViewStateAdded(IList<ViewStateBase> addedViews)
        {
            ViewStateAdded(addedViews);
        }

        private void OnViewStateRemoved(IList<ViewStateBase> removedViews)
        {
            // The subclass hook runs before the math-channel cleanup.
            ViewStateRemoved(removedViews);
            //We need to check to see if we can remove the back-end dataset for
            //math channels.
            foreach (var removedDataset in removedViews.OfType<DatasetViewState>())
            {
                // A math channel still listed in Children drops its reference to each removed
                // dataset and channel index pair.
                foreach (var mathView in Children.OfType<ViewStateMathChannel>())
                {
                    if (mathView.HasDataset(removedDataset.Dataset, removedDataset.ChannelIndex))
                        mathView.RemoveDataset(removedDataset.Dataset, removedDataset.ChannelIndex);
                }
            }
        }

        /// <summary>
        /// Fires after view states are *appended* to the child collection (not included during a
        /// child's serialization initialization).
        /// </summary>
        protected virtual void ViewStateAdded(IList<ViewStateBase> addedViews)
        {
         
        }

        /// <summary>
        /// Fires after view states are *removed* from the child collection (not included during a
        /// child's serialization initialization).
        /// </summary>
        protected virtual void ViewStateRemoved(IList<ViewStateBase> removedViews)
        {

        }

        private void View_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only ViewStateBase items get this handler attached.
            var vs = (ViewStateBase)sender;
            OnViewPropertyChanged(vs, e);
        }

        protected virtual void OnViewPropertyChanged(ViewStateBase view, PropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// Returns the root for the View change tracker
        /// </summary>
        public object GetUndoRoot()
        {
            return this;
        }

        /// <summary>
        /// Stops listening to the children.
        /// </summary>
        public virtual void Dispose()
        {
            Detach();
        }

        /// <summary>
        /// The reference is kept; only the setter replaces it.
        /// </summary>
        private void Detach()
        {
            if (_children == null)
                return;
            _children.CollectionChanged -= Children_CollectionChanged;
            ((INotifyPropertyChanged)_children).PropertyChanged -= Children_pPropertyChanged;
            foreach (var item in _children)
                item.PropertyChanged -= View_PropertyChanged;
        }
    }
}
