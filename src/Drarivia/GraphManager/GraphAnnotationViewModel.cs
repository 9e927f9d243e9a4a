/*
 * Exposes one GraphAnnotation to the chart annotation UI of an MTGraph. Text and position are read
 * from and written straight to the annotation model, so edits made through the view model change
 * the stored annotation. Drag offsets arrive in screen pixels and are turned into data coordinates
 * through the chart viewport transform. Deletion goes through a command that removes the
 * annotation from the graph's own Annotations list.
 */
using Microsoft.Research.DynamicDataDisplay;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using LORRIRIA.Reports.Graph;

namespace LORRIRIA.Reports
{
    public class GraphAnnotationViewModel : AnnotationViewModel
    {
        private MTGraph _graph;
        private GraphAnnotation _annotation;
        private bool _isSticky = true;

        public GraphAnnotationViewModel(MTGraph graph, GraphAnnotation annotation)
            : base(Brushes.Black, false, Security.Secure.IsTrialExpired)
        {
            _graph = graph;
            _annotation = annotation;
        }

        /// <summary>
        /// The annotation this view model shows.
        /// </summary>
        public GraphAnnotation CreateAnnotation()
        {
            return _annotation;
        }

        public override bool IsSticky
        {
            get { return _isSticky; }
            set
            {
                // Notifies only on a real change, so setting the same value does not trigger
                // bindings again.
                if (_isSticky != value)
                {
                    _isSticky = value;
                    OnPropertyChanged("IsSticky");
                }
            }
        }

        public override Visibility Visibility
        {
            // Always visible; this view model has no hidden state.
            get { return Visibility.Visible; }
        }

        public override Point Position
        {
            get
            {
                return _annotation.Position;
            }
            set
            {
                // Position is stored in data coordinates, so it stays attached to the plotted
                // point when the chart is zoomed or panned.
                if (_annotation.Position != value)
                {
                    _annotation.Position = value;
                    OnPropertyChanged("Position");
                }
            }
        }

        public override Point AnnotationLocation
        {
            get
            {
                // The getter always reports the origin, so each value the setter receives is read
                // as a fresh offset, not an absolute location.
                return new Point(0,0);
            }
            set
            {
                
                // Example: a position shown at screen (100,50) moved by (5,-3) becomes screen
                // (105,47), which is then converted back to data coordinates and stored.
                var transform = _graph.Chart.Viewport.Transform;
                Point pos = Position.DataToScreen(transform);
                Point newPos = new Point(pos.X + value.X , pos.Y+ value.Y );
                Position = newPos.ScreenToData(transform);
            }
        }

        public override string AnnotationText
        {
            get
            {
                return _annotation.AnnotationText;
            }
            set
            {
                // No notification is raised here; the annotation raises its own change event when
                // the text differs.
                _annotation.AnnotationText = value;
            }
        }

        public GraphAnnotation Annotation
        {
            get { return _annotation; }
        }

        protected override ICommand InitializeDeleteCommand()
        {
            // The command holds the graph's live list, so removing an item changes what the chart
            // shows.
            return new DeleteAnnotationCommand(_graph.Annotations, _annotation);
        }

        public class DeleteAnnotationCommand : ICommand
        {
            private readonly IList<GraphAnnotation> _annotations;
            private readonly GraphAnnotation _annotation;

            public DeleteAnnotationCommand(IList<GraphAnnotation> annotations, GraphAnnotation annotation)
            {
                _annotations = annotations;
                _annotation = annotation;
            }

            public bool CanExecute(object parameter)
            {
                // Always executable, and the event accessors below ignore handlers, so the UI
                // never re-queries this state.
                return true;
            }

            public event EventHandler CanExecuteChanged
            {
                add { }
                remove { }
            }

            public void Execute(object parameter)
            {
                // The membership check makes repeated executions do nothing once the annotation is
                // gone.
                if (_annotations.Contains(_annotation))
                {
                    _annotations.Remove(_annotation);
                }
            }
        }
    }
}
