/*
 * Adapts a DGPAnnotation to the AnnotationViewModel base for one point of a DataGraphProvider's
 * line graphs. The constructor maps the absolute point index to a graph and a relative index and
 * reads the starting position from that graph's data source. It then subscribes to the annotation,
 * its VSAnnotation, the data source, the provider and the parent graph's normaliser. Named changes
 * on the annotation are re-raised under the same name. Data or normaliser changes re-read Position
 * from the same relative index, and deleting removes the provider's annotation entry keyed by the
 * absolute index.
 */
namespace LORRIRIA.Reports
{
    using Microsoft.Research.DynamicDataDisplay;
    using Microsoft.Research.DynamicDataDisplay.DataSources;
    using LORRIRIA.Reports.Graph;
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;

    public class DGPAnnotationViewModel : AnnotationViewModel
    {

        DataGraphProvider _view;
        DGPAnnotation _annotation;
        private readonly int _index;

        /// <summary>
        /// The provider must resolve index to a graph. That graph's DataSource is cast to
        /// IPointDataSource&lt;Point&gt;, so a source of another type throws InvalidCastException.
        /// </summary>
        public DGPAnnotationViewModel(DataGraphProvider state, DGPAnnotation annotation, int index, bool isReadOnly = false)
            : base(state.LineBrush, true, isReadOnly)
        {
            _view = state;
            _index = index;
            _annotation = annotation;
            // Both handlers forward by name, so any change raised by the annotation or its
            // VSAnnotation reaches bindings on this view model under the same property name.
            _annotation.PropertyChanged += _annotation_PropertyChanged;
            _annotation.VSAnnotation.PropertyChanged += _annotation_PropertyChanged;

            LineGraph graph;
            RelativeIndex = state.IndexAbsoluteToRelative(_index, out graph);
            TargetGraph = graph;
            // The field is set directly, so no Position notice fires during construction.
            _Position = ((IPointDataSource<Point>)TargetGraph.DataSource)[RelativeIndex];

            ((IPointDataSource<Point>)TargetGraph.DataSource).DataChanged += DataSource_DataChanged;

            _view.PropertyChanged += _view_PropertyChanged;
            state.ParentGraph.Normaliser.Changed += Normaliser_Changed;
        }

        /// <summary>
        /// The flag lives on the DGPAnnotation, and its change notice arrives here through the
        /// forwarding handler.
        /// </summary>
        public override Boolean IsSticky
        {
            get { return _annotation.IsSticky; }
            set { _annotation.IsSticky = value; }
        }

        private int _RelativeIndex;
        public int RelativeIndex
        {
            get { return _RelativeIndex; }
            set
            {
                if (value == _RelativeIndex)
                    return;
                _RelativeIndex = value;
                this.OnPropertyChanged("RelativeIndex");
            }
        }

        #region TargetGraph Property

        private LineGraph _TargetGraph;
        public LineGraph TargetGraph
        {
            get { return _TargetGraph; }
            set
            {
                if (value == _TargetGraph)
                    return;

                _TargetGraph = value;
                this.OnPropertyChanged("TargetGraph");
            }
        }

        #endregion //TargetGraph Property

        /// <summary>
        /// Computed on each read from the provider's Visible flag; there is no setter or stored
        /// value.
        /// </summary>
        public override Visibility Visibility
        {
            get
            {
                if (_view.Visible == false)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        #region Position Property

        private Point _Position;
        public override Point Position
        {
            get { return _Position; }
            set
            {
                if (value == _Position)
                    return;

                _Position = value;
                this.OnPropertyChanged("Position");
            }
        }

        #endregion //Position Property

        #region AnnotationLocation Property

        /// <summary>
        /// Gets or sets the AnnotationLocation property.  This observable property 
        /// indicates where the upper right coordinate of the text bubble should be diplayed.
        /// </summary>
        public override Point AnnotationLocation
        {
            // Stored on the DGPAnnotation, so the bubble position is kept with the annotation
            // rather than with this view model.
            get { return _annotation.AnnotationLocation; }
            set { _annotation.AnnotationLocation = value; }
        }

        #endregion //AnnotationLocation Property

        #region AnnotationText Property

        public override string AnnotationText
        {
            get { return _annotation.VSAnnotation.AnnotationText; }
            set { _annotation.VSAnnotation.AnnotationText = value; }
        }

        #endregion //AnnotationText Property

        public DGPAnnotation DGPAnnotation { get { return _annotation; } }



        #region Commands

        protected override ICommand InitializeDeleteCommand()
        {
            // The command keeps the absolute index, not RelativeIndex, because that is the key in
            // the provider's annotation dictionary.
            return new DeleteCommand(_view.View.Annotations, _index);
        }

        public class DeleteCommand : System.Windows.Input.ICommand
        {
            private readonly AnnotationDictionary _annotationCollection;
            private readonly int _index;
            public DeleteCommand(AnnotationDictionary annotationCollection, int index)
            {
                _annotationCollection = annotationCollection;
                _index = index;
            }
            public bool CanExecute(object parameter)
            {
                return true;
            }
            /// <summary>
            /// CanExecute always returns true, so the availability never changes and the accessors
            /// ignore subscribers.
            /// </summary>
            public event EventHandler CanExecuteChanged
            {
                add { }
                remove { }
            }
            public void Execute(object parameter)
            {
                this._annotationCollection.Remove(_index);
            }
        }
        #endregion //Commands

        /// <summary>
        /// Only the provider's Visible change matters here; it is re-raised as IsVisible and other
        /// names are ignored.
        /// </summary>
        void _view_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Visible")
                this.OnPropertyChanged("IsVisible");
        }

        void _annotation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Re-reads the point at the stored relative index; the Position equality check suppresses
        /// a notice when the point is unchanged.
        /// </summary>
        private void DataSource_DataChanged(object sender, EventArgs e)
        {
            Position = ((IPointDataSource<Point>)TargetGraph.DataSource)[RelativeIndex];
        }

        /// <summary>
        /// A normaliser change can move the plotted point, so Position is re-read from the data
        /// source just as on a data change.
        /// </summary>
        void Normaliser_Changed(object sender, GraphRangeChangedEventArgs e)
        {
            Position = ((IPointDataSource<Point>)TargetGraph.DataSource)[RelativeIndex];
        }
    }
}
